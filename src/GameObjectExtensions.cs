/*
 * Extension that reports whether a GameObject is active in its hierarchy, parents included.
 */
using UnityEngine;
public static class GameObjectExtensions
{

    public static bool GetActive(this GameObject target)
    {

        return target.activeInHierarchy;
    }
}
