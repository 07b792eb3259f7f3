/*
 * Places a decoration at a random height and depth within a ribbon. It picks which side the
 * decoration sits on and mirrors it on Z to match.
 */
using System;
using UnityEngine;

public class Decoration : MonoBehaviour
{
	public enum SideAllowed
	{ 
		BOTH = 0,
		BACK = 1,
		FRONT = 2
	}

	[Tooltip("The range in percentage along the height of the ribbon where this decoration can be placed (0.0=top, 1.0=bottom).")]
	public Vector2 HeightPercentRange = Vector2.one;
	public SideAllowed Side = SideAllowed.BACK;

	// Use this for initialization
	void Start ()
	{}
	
	// Update is called once per frame
	void Update ()
	{}


	public void Randomize( float x, float height, float topDepth, float bottomDepth )
	{
		Vector3 pos = transform.localPosition;
		Vector3 scale = Vector3.one;

		// Percent 0 maps to the full height and 1 maps to zero. E.g. height 10 with range (0.2,
		// 0.8) gives top 8 and bottom 2.
		float top = height - height*HeightPercentRange.x;
		float bottom = height - height*HeightPercentRange.y;

		// One random value drives both height and depth, so a placement lower in the range also
		// sits nearer bottomDepth.
		float value = UnityEngine.Random.value;
		pos.x = x;
		pos.y = top + value*(bottom-top);

		float side = 1;
		if( Side == SideAllowed.BACK )
			side = -1.0f;
		else if( Side == SideAllowed.BOTH )
		{
			if( UnityEngine.Random.value > 0.5f )
				side = -1.0f;
		}
		// A Z scale of -1 mirrors the object for the back side.
		scale.z = side;

		transform.localScale = scale;

		float depth = topDepth + value*(bottomDepth-topDepth);
		// Depth is negated by side, so back decorations land at +depth and front ones at -depth.
		pos.z = -depth*side;
		transform.localPosition = pos;
	}
}
