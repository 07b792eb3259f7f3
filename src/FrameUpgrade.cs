/*
 * Shows the first "level" frame parts and hides the rest, so level 2 with five parts leaves parts
 * 0 and 1 active.
 */
using UnityEngine;

public class FrameUpgrade : DoomwheelUpgrade
{
	public GameObject[] oParts;

	public override void OnReset()
	{
		SetVisualsForCurrentLevel(UIDoomWheel.Part.FRAME);
	}

	public override void SetVisualsForLevel(int level)
	{
		for (int i = 0; i < oParts.Length; i++)
		{
			oParts[i].SetActive(true);
		}
		for (int i = level; i < oParts.Length; i++)
		{
			oParts[i].SetActive(false);
		}
	}
}
