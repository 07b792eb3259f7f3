/*
 * Component with empty Start and Update; it adds no behavior.
 */
using UnityEngine;

public class Splatter : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
