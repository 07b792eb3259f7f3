/*
 * When it starts, moves the object to a random local z between 0 and 20.
 */
using UnityEngine;

public class RandomizeDepth : MonoBehaviour
{
    float MinDepth = 0.0f;
	float MaxDepth = 20.0f;

	// Use this for initialization
	void Start ()
	{
		Vector3 p = transform.localPosition;
		p.z = Random.Range(MinDepth,MaxDepth);
		transform.localPosition = p;
	}
}
