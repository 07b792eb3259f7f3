/*
 * Plain data component holding an ID string, a rotation, an orthographic size and a 2D offset.
 */
using UnityEngine;

public class ThingTracker : MonoBehaviour
{
	public string ThingID;
	public float Rotation = 0;
	public float OrthoSize = 1.9f;
	public Vector2 Offset = Vector2.zero;
}
