/*
 * Recolors three rock particle systems from one static Tint that all instances share, so Tint must
 * be set before RefreshRockColors is called. Each system gets darkened copies of the tint as the
 * min and max of its start color.
 */
using UnityEngine;

public class BoulderExplodeVFX : MonoBehaviour
{
	public ParticleSystem oBigRocks;
	public ParticleSystem oSmallRocks;
	public ParticleSystem oSmallerRocks;

	public static Color Tint;
	
	public void RefreshRockColors()
	{
		ParticleSystem.MainModule pMain;
		ParticleSystem.MinMaxGradient rockGradient;

		// Multiplying the color scales alpha too, so alpha is reset to 1 below; e.g. tint (1, 0.5,
		// 0, 1) gives light (0.78, 0.39, 0, 0.78) before the reset.
		Color lightColor = Tint * 0.78f;
		Color midColor = Tint * 0.5f;
		Color darkColor = Tint * 0.36f;
		lightColor.a = midColor.a = darkColor.a = 1;
		
		pMain = oBigRocks.main;
		// MinMaxGradient is a struct, so it is copied out, edited and assigned back for the change
		// to take effect.
		rockGradient = pMain.startColor;
		rockGradient.colorMin = lightColor;
		rockGradient.colorMax = darkColor;
		pMain.startColor = rockGradient;
		
		pMain = oSmallRocks.main;
		rockGradient = pMain.startColor;
		rockGradient.colorMin = lightColor;
		rockGradient.colorMax = darkColor;
		pMain.startColor = rockGradient;
		
		pMain = oSmallerRocks.main;
		rockGradient = pMain.startColor;
		// The smallest rocks use the mid tone as their lighter end, so they never reach the light
		// color.
		rockGradient.colorMin = midColor;
		rockGradient.colorMax = darkColor;
		pMain.startColor = rockGradient;

	}
}
