/*
 * Spins the object about its local X axis, one full turn every Duration seconds.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour
{
	public bool Clockwise = true;
	public float Duration = 3.0f;

#region INITIALIZATION + MONOBEHAVIOUR
	void Start() {}
	void Update()
	{
		// Duration 3 gives 120 degrees per second. Clockwise negates the step.
		float delta = Time.deltaTime*(360.0f/Duration);
		if( Clockwise )
		{
			delta = -delta;
		}
		transform.localRotation = transform.localRotation * Quaternion.Euler( delta * Vector3.right );
	}
#endregion
}
