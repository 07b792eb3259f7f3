/*
 * Serializable pair of a prefab and its spawn weight, which defaults to 0.
 */
using UnityEngine;

[System.Serializable]
public class WeightedActor
{
  public GameObject name;
  public float weight = 0.0f;

  void Start()
  {
  }

  void Update()
  {
  }
}
