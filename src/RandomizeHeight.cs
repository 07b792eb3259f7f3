/*
 * On each enable, moves the object to a random local y between MinY and 0.
 */
using UnityEngine;

public class RandomizeHeight : MonoBehaviour {

	public float	MinY = 0.0f;

	void OnEnable ()
    {
		float height = Random.Range(MinY, 0.0f);

        Vector3 p = transform.localPosition;
        p.y = height;
        transform.localPosition = p;
	}
}
