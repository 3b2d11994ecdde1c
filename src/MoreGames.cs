using UnityEngine;

/// <summary>
/// The menu's more-games panel; NewMainMenu sets its speed.
/// </summary>
public class MoreGames : MonoBehaviour
{
    public static MoreGames instance;
    public float speed;

    private void Awake()
    {
        instance = this;
    }
}
