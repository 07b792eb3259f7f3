/*
 * Shows the bellows rat for an upgrade level. Levels zero to four keep the rat visible, grow its
 * scale from 1.0 to 1.30 and pick a body material, adding spikes from level three. Higher or
 * negative levels hide the rat and show the ogre instead.
 */
using UnityEngine;


public class BellowRatUpgrade : DoomwheelUpgrade
{
	public GameObject oRat;
	public GameObject oRatBody;
	public GameObject oRatSpikes;

	public GameObject oRatOgre;

	public override void OnReset()
	{
		SetVisualsForCurrentLevel(UIDoomWheel.Part.BELLOWRAT);
	}

	public override void SetVisualsForLevel(int level)
	{
		switch (level)
		{
		case 0:
			oRat.SetActive(true);
			oRatOgre.SetActive(false);
			oRatSpikes.SetActive(false);
			oRat.transform.localScale = Vector3.one * 1.0f;
			oRatBody.GetComponent<Renderer>().material = Resources.Load<Material>("BellowsRat");
			break;
		case 1:	
			oRat.SetActive(true);
			oRatOgre.SetActive(false);
			oRatSpikes.SetActive(false);
			oRat.transform.localScale = Vector3.one * 1.1f;
			oRatBody.GetComponent<Renderer>().material = Resources.Load<Material>("BellowsRatPestilens");
			break;
		case 2:	
			oRat.SetActive(true);
			oRatOgre.SetActive(false);
			oRatSpikes.SetActive(false);
			oRat.transform.localScale = Vector3.one * 1.16f;
			oRatBody.GetComponent<Renderer>().material = Resources.Load<Material>("BellowsRatSkryre");
			break;
		case 3:	
			oRat.SetActive(true);
			oRatOgre.SetActive(false);
			// Level three reuses the level one material, so only the spikes and the larger scale
			// tell the two apart.
			oRatSpikes.SetActive(true);
			oRat.transform.localScale = Vector3.one * 1.24f;
			oRatBody.GetComponent<Renderer>().material = Resources.Load<Material>("BellowsRatPestilens");
			break;
		case 4:	
			oRat.SetActive(true);
			oRatOgre.SetActive(false);
			oRatSpikes.SetActive(true);
			oRat.transform.localScale = Vector3.one * 1.30f;
			oRatBody.GetComponent<Renderer>().material = Resources.Load<Material>("BellowsRat");
			break;
		default:	
			// This case only toggles the rat and ogre, leaving spikes, scale and body material as
			// they were; every lower case sets all of them again.
			oRat.SetActive(false);
			oRatOgre.SetActive(true);
			break;
		}
	}
}
