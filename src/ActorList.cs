/*
 * Serializable record pairing a Vector2 Range with an array of actor GameObjects.
 */
using System;
using UnityEngine;

[Serializable]
public class ActorList
{
	public Vector2 Range;
	public GameObject[] Actors;
}
