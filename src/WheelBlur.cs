/*
 * Feeds the player's big-wheel RPM into the _Blend float of chosen materials on this renderer, so
 * the wheel texture blurs with speed. The static blend and active flag are shared by all
 * instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelBlur : MonoBehaviour
{
    public static float blend;                                               // Static variable

    // set per material id
    public List<int> IDMat;

    public Player oPlayer;

    [W_Header("Wheel Blur", "", 16)]
    public string space1 = string.Empty;                                     // Don't touch this!!!

    [W_ToolTip("Fade to blur multipler speed\nHow fast blend from normal to blurred texture")]
    public float BlurSpeed = 1;                                         // Slider for blend speed material
    [W_ToolTip("Blur quantity and texture stretch multiplier")]
    public float BlurMult = 1;                                          // Slider for blend material

    static public bool active = true;

	void Awake () 
    {
        if (IDMat.Count == 0) // fallback
            IDMat.Add(0);
	}
	
	void Update () 
    {
        if (active)
        {
            if (oPlayer != null)
                blend = (oPlayer.BigWheelRPM() / 50) * BlurSpeed;               // +speed blend

            blend = Mathf.Clamp(blend, 0, BlurMult);                      // 0 >= blend <= Blur mult
        }
        else
            blend = 0;

        // The cap only affects blends computed from the next frame on.
        BlurSpeed = Mathf.Min(BlurSpeed, 5);                                // Optimization - max clamp BlurSpeed

        foreach (int idx in IDMat)
        {
            // set shader blend!
            GetComponent<Renderer>().materials[idx].SetFloat ("_Blend", blend);
        }
    }
}
