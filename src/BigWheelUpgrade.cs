/*
 * Gives the intact and damaged wheel meshes one shared material named after the clamped level, so
 * level 2 loads "WheelWood2".
 */
using UnityEngine;

public class BigWheelUpgrade : DoomwheelUpgrade
{
	public GameObject oIntact;
	public GameObject oDamaged;

	public override void OnReset()
	{
		SetVisualsForCurrentLevel(UIDoomWheel.Part.WHEEL);
	}

	public override void SetVisualsForLevel(int level)
	{
		int newLevel = Mathf.Clamp(level, 0, Upgrades.MaxLevels);
		string matName = "WheelWood" + newLevel;

		Material mat= Resources.Load<Material>(matName);
		oIntact.GetComponent<Renderer>().material = mat;
		oDamaged.GetComponent<Renderer>().material = mat;
	}
}
