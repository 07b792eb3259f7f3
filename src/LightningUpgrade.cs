/*
 * Selects which lightning pieces are active for an upgrade level, using three classic and two
 * modern objects. Every case sets all five, so switching levels never leaves a previous level's
 * piece showing.
 */
using UnityEngine;

public class LightningUpgrade : DoomwheelUpgrade
{
	public GameObject[] oClassic;
	public GameObject[] oModern;

	public override void OnReset()
	{
		SetVisualsForCurrentLevel(UIDoomWheel.Part.LIGHTNING);
	}

	public override void SetVisualsForLevel(int level)
	{
		switch (level)
		{
		case 0:	
			oClassic[0].SetActive(true);
			oClassic[1].SetActive(false);
			oClassic[2].SetActive(false);
			oModern[0].SetActive(false);
			oModern[1].SetActive(false);
			break;
		case 1:	
			oClassic[0].SetActive(false);
			oClassic[1].SetActive(false);
			oClassic[2].SetActive(true);
			oModern[0].SetActive(false);
			oModern[1].SetActive(false);
			break;
		case 2:	
			oClassic[0].SetActive(true);
			oClassic[1].SetActive(true);
			oClassic[2].SetActive(false);
			oModern[0].SetActive(false);
			oModern[1].SetActive(false);
			break;
		case 3:	
			oClassic[0].SetActive(false);
			oClassic[1].SetActive(true);
			oClassic[2].SetActive(true);
			oModern[0].SetActive(false);
			oModern[1].SetActive(false);
			break;
		// From level four all classic pieces are off and a single modern piece shows; levels above
		// four, and negative ones, use the second modern piece.
		case 4:
			oClassic[0].SetActive(false);
			oClassic[1].SetActive(false);
			oClassic[2].SetActive(false);
			oModern[0].SetActive(true);
			oModern[1].SetActive(false);
			break;
		default:	
			oClassic[0].SetActive(false);
			oClassic[1].SetActive(false);
			oClassic[2].SetActive(false);
			oModern[0].SetActive(false);
			oModern[1].SetActive(true);
			break;
		}
	}
}
