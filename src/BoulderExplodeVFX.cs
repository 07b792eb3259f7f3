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

		Color clr1 = Tint * 0.78f;
		Color clr2 = Tint * 0.5f;
		Color clr3 = Tint * 0.36f;
		clr1.a = clr2.a = clr3.a = 1;
		
		pMain = oBigRocks.main;
		rockGradient = pMain.startColor;
		rockGradient.colorMin = clr1;
		rockGradient.colorMax = clr3;
		pMain.startColor = rockGradient;
		
		pMain = oSmallRocks.main;
		rockGradient = pMain.startColor;
		rockGradient.colorMin = clr1;
		rockGradient.colorMax = clr3;
		pMain.startColor = rockGradient;
		
		pMain = oSmallerRocks.main;
		rockGradient = pMain.startColor;
		rockGradient.colorMin = clr2;
		rockGradient.colorMax = clr3;
		pMain.startColor = rockGradient;

	}
}
