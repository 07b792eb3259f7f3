/*
 * Picks which plain and serrated blade pairs on the ram are active for an upgrade level. Each case
 * sets all six objects, so both arrays need at least three entries and no earlier level's blades
 * stay on.
 */
using UnityEngine;

public class RamUpgrade : DoomwheelUpgrade
{
	[Tooltip("The pairs of blades on ram, from outside to center.")]
	public GameObject[] oBlades;
	[Tooltip("The pairs of serrated blades on ram, from outside to center.")]
	public GameObject[] oSerratedBlades;

	public override void OnReset()
	{
		SetVisualsForCurrentLevel(UIDoomWheel.Part.RAM);
	}

	public override void SetVisualsForLevel(int level)
	{
		switch (level)
		{
		// Level zero shows the middle plain pair, level one adds the center pair and level two the
		// outer pair. Level three swaps the outer plain pair for a serrated one, level four also
		// swaps the center pair, and higher or negative levels show only serrated pairs.
		case 0:
			oBlades[0].SetActive(false);
			oBlades[1].SetActive(true);
			oBlades[2].SetActive(false);
			oSerratedBlades[0].SetActive(false);
			oSerratedBlades[1].SetActive(false);
			oSerratedBlades[2].SetActive(false);
			break;
		case 1:
			oBlades[0].SetActive(false);
			oBlades[1].SetActive(true);
			oBlades[2].SetActive(true);
			oSerratedBlades[0].SetActive(false);
			oSerratedBlades[1].SetActive(false);
			oSerratedBlades[2].SetActive(false);
			break;
		case 2:
			oBlades[0].SetActive(true);
			oBlades[1].SetActive(true);
			oBlades[2].SetActive(true);
			oSerratedBlades[0].SetActive(false);
			oSerratedBlades[1].SetActive(false);
			oSerratedBlades[2].SetActive(false);
			break;
		case 3:
			oBlades[0].SetActive(false);
			oBlades[1].SetActive(true);
			oBlades[2].SetActive(true);
			oSerratedBlades[0].SetActive(true);
			oSerratedBlades[1].SetActive(false);
			oSerratedBlades[2].SetActive(false);
			break;
		case 4:
			oBlades[0].SetActive(false);
			oBlades[1].SetActive(true);
			oBlades[2].SetActive(false);
			oSerratedBlades[0].SetActive(true);
			oSerratedBlades[1].SetActive(false);
			oSerratedBlades[2].SetActive(true);
			break;
		default:
			oBlades[0].SetActive(false);
			oBlades[1].SetActive(false);
			oBlades[2].SetActive(false);
			oSerratedBlades[0].SetActive(true);
			oSerratedBlades[1].SetActive(true);
			oSerratedBlades[2].SetActive(true);
			break;
		}
	}
}
