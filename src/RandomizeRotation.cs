/*
 * On each enable, turns the object about y by a random multiple of AngleIncrement below a full
 * turn.
 */
using UnityEngine;

public class RandomizeRotation : MonoBehaviour {
	public float	AngleIncrement=90.0f;

	void Start () {
	}

	void OnEnable() {
		// With 90, maxIndex is 4 and the integer Random.Range excludes its max, so the angle is 0,
		// 90, 180 or 270.
		int maxIndex = Mathf.FloorToInt(360 / AngleIncrement);
		int index = Random.Range(0,maxIndex);
		transform.localRotation = Quaternion.Euler(0, index*AngleIncrement, 0);
	}
}
