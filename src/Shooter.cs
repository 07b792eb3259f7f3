/*
 * Component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
