/*
 * Swaps the flag's material by upgrade level, loading a named material from Resources for levels
 * zero to four.
 */
using UnityEngine;

public class BannerUpgrade : DoomwheelUpgrade
{
	public GameObject oFlag;

	public override void OnReset()
	{
		SetVisualsForCurrentLevel(UIDoomWheel.Part.BANNER);
	}

	public override void SetVisualsForLevel(int level)
	{
		switch (level)
		{
		case 0:	oFlag.GetComponent<Renderer>().material = Resources.Load<Material>("FlagBlank");		break;
		case 1:	oFlag.GetComponent<Renderer>().material = Resources.Load<Material>("Flag1");			break;
		case 2:	oFlag.GetComponent<Renderer>().material = Resources.Load<Material>("Flag2");			break;
		case 3:	oFlag.GetComponent<Renderer>().material = Resources.Load<Material>("Flag3");			break;
		case 4:	oFlag.GetComponent<Renderer>().material = Resources.Load<Material>("Flag4");			break;
		// Any level above four, and any negative level, falls through to this last material.
		default: oFlag.GetComponent<Renderer>().material = Resources.Load<Material>("Flag5");			break;
		}
	}
}
