/*
 * Moves a stomper back and forth between Top and Bottom, either along local y or, with Angles set,
 * around local x. It flips direction at each end and can reverse the gears when it does.
 */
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
		// Endpoints are sorted so Clamp gets a valid range whichever of Top or Bottom is larger.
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
		float axisValue;

		if (Angles)
		{
			pos = oStomper.transform.localRotation.eulerAngles;
			axisValue = pos.x;
		}
		else
		{
			pos = oStomper.transform.localPosition;
			axisValue = pos.y;
		}

		// Covers the full range in Duration seconds, with direction giving the sign; for example,
		// Top 2 and Bottom 0.6 with Duration 1 moves 1.4 per second.
		float delta = direction * (max - min) / Duration;
		axisValue += delta * Time.deltaTime;

		if (Angles)
		{
			axisValue = EnforceRangeForAngle(axisValue);
		}

		Debug.Log("Clamp " + axisValue + " to " + min + "," + max);
		axisValue = Mathf.Clamp(axisValue, min, max);
		// Reaching either end reverses direction for the next frame.
		if (axisValue == min || axisValue == max)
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
			pos.x = axisValue;
			oStomper.transform.localRotation = Quaternion.Euler(pos);
		}
		else
		{
			pos.y = axisValue;
			oStomper.transform.localPosition = pos;
		}
	}

	float EnforceRangeForAngle(float angle)
	{
		while(angle < 0)
		{
			angle += 360;
		}
		while(angle > 360)
		{
			angle -= 360;
		}
		return angle;
	}
}
