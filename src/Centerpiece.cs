/*
 * Keeps this object level with the player along X at a fixed offset, and spins it about Y while
 * the player is alive.
 */
using UnityEngine;

public class Centerpiece : MonoBehaviour
{
	public float XOffset = 0;
	public float RotSpeed = -2;

	private void Update()
	{
		Vector3 pos = transform.position;
		pos.x = Player.GetInstance().transform.position.x + XOffset;
		transform.position = pos;

		if( Player.GetInstance().IsDead == false )
		{
			Vector3 eulers = transform.rotation.eulerAngles;
			// RotSpeed is in degrees per second; the default -2 turns the object slowly in the
			// negative direction.
			eulers.y += RotSpeed*Time.deltaTime;
			transform.rotation = Quaternion.Euler(eulers);
		}
	}
}
