/*
 * Each frame casts a ray down from 30 units above over 60 units against the Ground layer and moves
 * the parent's height to the hit. With no hit, the parent stays put.
 */
using UnityEngine;

public class RaycastToGround : MonoBehaviour
{
    void Raycast()
    {
        RaycastHit hit;
        int mask = LayerMask.GetMask("Ground");
        if (Physics.Raycast(transform.position + (Vector3.up * 30), -Vector3.up, out hit, 60, mask)) // Our raycast has succeeded
        {
            Vector3 nextTr = transform.parent.transform.position;
            nextTr.y = hit.point.y;
            transform.parent.transform.position = nextTr;
        }
    }

    void Update()
    {
        Raycast();
    }
}
