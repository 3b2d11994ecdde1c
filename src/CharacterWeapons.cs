using UnityEngine;

/// <summary>
/// The weapon a fighter holds. On a bot it also keeps target on the head of the nearest other living
/// fighter, which CharacterController steers toward.
/// </summary>
public class CharacterWeapons : MonoBehaviour
{
    public Weapon weapon;
    public bool usedWeapon;
    public Transform target;

    private CharacterController charController;
    private CharacterParts charParts;

    private void Awake()
    {
        charController = GetComponent<CharacterController>();
        charParts = GetComponent<CharacterParts>();
    }

    private void FixedUpdate()
    {
        if (charController.isAI)
        {
            FindTarget();
        }
    }

    public void FindTarget()
    {
        float nearest = float.MaxValue;
        Transform newTarget = null;
        foreach (GameObject character in GameController.instance.characters)
        {
            if (character == null || character == gameObject || character.GetComponent<CharacterParams>().isDeath)
            {
                continue;
            }
            Transform head = character.GetComponent<CharacterParts>().head.transform;
            float distance = Vector3.Distance(charParts.head.transform.position, head.position);
            if (distance < nearest)
            {
                nearest = distance;
                newTarget = head;
            }
        }
        target = newTarget;
    }
}
