/*
 * Static palette of shared colors, each built by Utils.ColorRGB from four integer arguments whose
 * last argument is 255 in every entry. They come as Top/Bottom pairs for the fever, resting and
 * locked states, plus text colors and the two tab icon colors.
 */
using UnityEngine;

public class GameColors
{
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// PUBLIC/PRIVATE MEMBER DATA
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------

	// Fever state
    public static Color RedTop 				= Utils.ColorRGB(217, 64, 27, 255);
    public static Color RedBottom 			= Utils.ColorRGB(58, 15, 0, 255);
    	
    // Resting state
    public static Color RestTop 			= Utils.ColorRGB(223, 184, 96, 255);
    public static Color RestBottom 			= Utils.ColorRGB(124, 41, 0, 255);
    	
    // Locked state
    public static Color LockTop 			= Utils.ColorRGB(158, 140, 102, 255);
    public static Color LockBottom 			= Utils.ColorRGB(139, 107, 68, 255);
    	
    // Greyed out text
    public static Color GreyedText 			= Utils.ColorRGB(111, 88, 68, 255);
    /// <summary>
    /// These fields are static and not readonly, so an assignment anywhere changes the value every
    /// reader sees afterwards.
    /// </summary>
    public static Color NormalText 			= Utils.ColorRGB(58, 43, 29, 255);

    public static Color TabIconOff 			= Utils.ColorRGB(71, 34, 22, 255);
    /// <summary>
    /// Every channel argument is 255 for the on state, while the off state uses a dark tone.
    /// </summary>
    public static Color TabIconOn 			= Utils.ColorRGB(255, 255, 255, 255);
}
