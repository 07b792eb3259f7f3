/*
 * Sets the core light to twice the clamped upgrade level, so level 3 gives intensity 6.
 */
using UnityEngine;

public class CoreUpgrade : DoomwheelUpgrade
{
	public Light oLight;

	public override void OnReset()
	{
		SetVisualsForCurrentLevel(UIDoomWheel.Part.CORE);
	}

	public override void SetVisualsForLevel(int level)
	{
		int newLevel = Mathf.Clamp(level, 0, Upgrades.MaxLevels);
		oLight.intensity = 2 * newLevel;
	}
}
