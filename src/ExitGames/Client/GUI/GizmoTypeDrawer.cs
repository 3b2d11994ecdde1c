/*
 * Draws one Unity gizmo of the chosen shape at a point, setting the shared Gizmos color first; a
 * type with no matching case draws nothing, though the color is still changed.
 */
using UnityEngine;

namespace ExitGames.Client.GUI
{
    public class GizmoTypeDrawer
    {
        public static void Draw(Vector3 center, GizmoType type, Color color, float size)
        {
            Gizmos.color = color;

            switch (type)
            {
                case GizmoType.Cube:
                    Gizmos.DrawCube(center, Vector3.one * size);
                    break;
                case GizmoType.Sphere:
                    // Size acts as a diameter, so a sphere's radius is half of it: size 2 gives
                    // radius 1, the same extent as a cube of edge 2.
                    Gizmos.DrawSphere(center, size * 0.5f);
                    break;
                case GizmoType.WireCube:
                    Gizmos.DrawWireCube(center, Vector3.one * size);
                    break;
                case GizmoType.WireSphere:
                    Gizmos.DrawWireSphere(center, size * 0.5f);
                    break;
            }
        }
    }
}
