/*
 * Stretches a thin beam along its right axis to the first collider a ray hits, or to a fixed long
 * length when nothing is hit.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{


    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, 1e10f);
        if (hit.collider)
        {
            float distance = Vector3.Distance(transform.position, hit.point);
            transform.localScale = new Vector3(distance, 0.01f, 0.01f);
        }
        else
        {
            transform.localScale = new Vector3(100000, 0.01f, 0.01f);
        }
    }
}
