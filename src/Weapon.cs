using UnityEngine;

/// <summary>
/// Base of the single-player weapons. A fighter picks a weapon up through OnTrigger and loses it
/// through DropWeapon; both are empty here and the weapons override them.
/// </summary>
public class Weapon : MonoBehaviour
{
    public GameObject owner;
    public GameObject pickUpTrigger;
    public Vector3 offset;
    public bool used;
    public bool allowPickUp = true;
    public bool allowShoot;

    public virtual void OnTrigger(GameObject player)
    {
    }

    public virtual void DropWeapon()
    {
    }
}
