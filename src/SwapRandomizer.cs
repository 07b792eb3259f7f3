/*
 * On Awake, hides every part. On the front end it then shows part 0; during play it shows one
 * random part, and AllowNone adds one extra pick that shows nothing, so three parts give a
 * one-in-four chance of none.
 */
using UnityEngine;

public class SwapRandomizer : MonoBehaviour
{
	public GameObject[] Parts;
	public bool AllowNone = false;

	private void Awake()
	{
		if (Parts != null)
		{
			bool valid = true;
			int len = Parts.Length;
			for (int i = 0; i < len; i++)
			{
				if (Parts[i] != null)
				{
					Parts[i].SetActive(false);
				}
				else
				{
					Debug.LogError("Missing swap part #" + i + " in " + transform.parent.name);
					valid = false;
				}
			}

			// Show the first variant on the Title Screen
			if (UIController.GetInstance() != null && UIController.GetInstance().InFrontend())
			{
				if (len > 0)
				{
					Parts[0].SetActive(true);
				}
				return;
			}

			// During game...
			if (valid) 
			{
				if (len > 0)
				{
					int chance = len;
					if (AllowNone)
					{
						chance += 1;
					}
					int pick = UnityEngine.Random.Range(0, chance);
					if (pick < len)
					{
						Parts[pick].SetActive(true);
					}
				}
			}
		}
	}

}
