using UnityEngine;

/// <summary>
/// The network weapon a multiplayer fighter holds.
/// </summary>
public class MPCharacterWeapons : MonoBehaviour
{
    public MPWeapon weapon;
    public bool usedWeapon;
}
