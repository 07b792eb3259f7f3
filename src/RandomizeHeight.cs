using UnityEngine;

public class RandomizeHeight : MonoBehaviour {

	public float	MinY = 0.0f;

	void OnEnable ()
    {
		float x = Random.Range(MinY, 0.0f);

        Vector3 p = transform.localPosition;
        p.y = x;
        transform.localPosition = p;
	}
}
