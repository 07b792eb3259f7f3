/*
 * Holds per-prefab placement rules: the ground width and shape needed, whether a jump is required,
 * how many copies run back to back and how far apart, where on a ground segment the instance may
 * sit, and its weight in random selection. A DespawnDistance component is required alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(DespawnDistance))]
public class Spawnable : MonoBehaviour
{
	[Tooltip("The width of specific ground this instance requires underneath.")]
	public float RequiredWidth = 0;
	[Tooltip("This instance requires flat ground underneath.")]
	public bool RequiresFlatGround = false;
	[Tooltip("This instance requires a hole in the ground underneath (platform, bridge, etc.)")]
	public bool RequiresHole = false;
	[Tooltip("This instance requires that the player jump.")]
	public bool RequiresJumping = false;

	[Tooltip("The minimum number of instances to spawn back-to-back.")]
	public int MinConsecutiveSpawns = 1;
	[Tooltip("The maximum number of instances to spawn back-to-back.")]
	public int MaxConsecutiveSpawns = 1;

	[Tooltip("The minimum distance between two instances back-to-back.")]
	public float DistanceBetweenSpawns = 8;
	[Tooltip("The minimum distance to travel before spawning another instance of this type.")]
	public float DistanceBeforeRepeat = 8;

	/// <summary>
	/// Positions are fractions of the segment, so 0.1 to 0.9 keeps the instance off the first and
	/// last tenth.
	/// </summary>
	[Tooltip("The minimum position on the ground segment [0f,1f]")]
	[Range(0f,1f)]
	public float MinPositionOnSegment = 0.1f;
	[Range(0f,1f)]
	[Tooltip("The maximum position on the ground segment [0f,1f]")]
	public float MaxPositionOnSegment = 0.9f;

	[Tooltip("The weight of this instance in the random selection (<1 less likely, 1=equal weight, >1 more likely)")]
	public float Weight = 1f;

}
