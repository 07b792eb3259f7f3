/*
 * Feeds a material's _Step value from 0 to 1 over durationInSeconds, holds it there, then winds it
 * back to 0 and repeats if loop is set. When animate is off, the fixedStep value is used instead.
 */
using UnityEngine;

public class InkEffect : MonoBehaviour {
	
	public float step;
	public float timeVisible;

	// checkbox variables
	// has animation or not
	public bool animate = true;
	public bool loop = true;
	public float direction = 1.0f;
	public float durationInSeconds = 4.0f;
	public float fixedStep;
	
	private Material _material;
	private float timer;

	// Use this for initialization
	void Start () {
		_material = GetComponent<MeshRenderer>().material;

		timer = 0;
		step = timer;
		direction = 1;
		_material.SetFloat("_Step", step);
	}
	
	// Update is called once per frame
	void Update () {
		if( animate ) {
			timer += direction * Time.deltaTime;
			step = timer;
			
			if( step > durationInSeconds )
				step = durationInSeconds;

			// With a duration of 4 and timeVisible of 1, the timer turns back at 5, and step stays
			// clamped at 4 until the timer falls below 4, so the full value shows for about two
			// seconds. Without loop, the timer keeps rising and the value stays at 1.
			if( timer > durationInSeconds + timeVisible && loop)
				direction = -1;

			if( step < 0.0f ) {
				step = 0;
				if( loop )
					direction = 1;
			}

			_material.SetFloat("_Step", step / durationInSeconds);
		}
		else {
			_material.SetFloat("_Step", fixedStep);
		}
	}
}
