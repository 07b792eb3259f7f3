/*
 * Shows the first level entries of oParts and hides the rest. For example, level 2 with five parts
 * leaves parts 0 and 1 active, and level 0 hides them all.
 */
using UnityEngine;

public class TankUpgrade : DoomwheelUpgrade
{
    public GameObject[] oParts;

	public override void OnReset()
    {
        SetVisualsForCurrentLevel(UIDoomWheel.Part.COMPRESSOR);
    }

    public override void SetVisualsForLevel(int level)
    {
        // enable all first
        for (int i = 0; i < oParts.Length; i++)
        {
            oParts[i].SetActive(true);
        }

        // then disable remaining for current level
        for (int i = level; i < oParts.Length; i++)
        {
            oParts[i].SetActive(false);
        }
    }
}
