/*
 * Draws a fixed-size white wire box at the object's position in the Scene view, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnPoint : MonoBehaviour
{
    Vector3 size;

    private void Awake()
    {
        size = new Vector3(4.5f, 4.9f, 1);
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(transform.position, size);
    }
}
