using UnityEngine;

public class Stomper : MonoBehaviour
{
	public Rotating[] oGears;
	public GameObject oStomper;

	public float direction = -1;
	public bool Angles;
	public float Top = 2;
	public float Bottom = .6f;
	public float Duration = 1.0f;
	public bool ReverseGears = false;

	private float min = 0;
	private float max = 0;

	void Start () 
	{
		min = Top;
		max = Bottom;
		if (Angles)
		{
			min = EnforceRangeForAngle(min);
			max = EnforceRangeForAngle(max);
		}
		if (min > max)
		{
			float tmp = min;
			min = max;
			max = tmp;
		}
	}

	void Update () 
	{
		if (Duration == 0)
		{
			return;
		}

		Vector3 pos;
		float pos2;

		if (Angles)
		{
			pos = oStomper.transform.localRotation.eulerAngles;
			pos2 = pos.x;
		}
		else
		{
			pos = oStomper.transform.localPosition;
			pos2 = pos.y;
		}

		float delta = direction * (max - min) / Duration;
		pos2 += delta * Time.deltaTime;

		if (Angles)
		{
			pos2 = EnforceRangeForAngle(pos2);
		}

		Debug.Log("Clamp " + pos2 + " to " + min + "," + max);
		pos2 = Mathf.Clamp(pos2, min, max);
		if (pos2 == min || pos2 == max)
		{
			direction = -direction;

			if (ReverseGears)
			{
				for (int i = 0; i < oGears.Length; i++)
				{
					oGears[i].Clockwise = !oGears[i].Clockwise;
				}
			}
		}

		if (Angles)
		{
			pos.x = pos2;
			oStomper.transform.localRotation = Quaternion.Euler(pos);
		}
		else
		{
			pos.y = pos2;
			oStomper.transform.localPosition = pos;
		}
	}

	float EnforceRangeForAngle(float val)
	{
		while(val < 0)
		{
			val += 360;
		}
		while(val > 360)
		{
			val -= 360;
		}
		return val;
	}
}
