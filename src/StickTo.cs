/*
 * Makes the rigidbody kinematic on any entering object whose tag begins with "Enemy".
 */
using UnityEngine;

public class StickTo : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag.StartsWith("Enemy"))
		{
			other.GetComponent<Rigidbody>().isKinematic = true;
		}
	}
}
