/*
 * Holds a character's health and handles damage, death and revival by switching its limb
 * components off and on. Health is kept at twice maxHealth: Awake doubles the starting value and
 * Reset restores maxHealth * 2.
 */
using UnityEngine;

public class CharacterParams : MonoBehaviour
{
    private CharacterParts  charParts;
    private CharacterWeapons characterWeapons;
    private Nickname        nickName;

    public bool randomize = false;
    public LayerMask damagedLayers;
    public LayerMask worldLayers;
    public Gradient healthGradient;

    public bool isDeath;
    private Nickname lastDamager;

    [Header("Character Params:")]
    public int health = 100;
    public int maxHealth = 100;
    public float movementSpeed = 100;
    public float randomizePower = 2;

    private void Awake()
    {
        charParts = GetComponent<CharacterParts>();
        nickName = GetComponent<Nickname>();
        characterWeapons = GetComponent<CharacterWeapons>();
        // With the defaults, 100 becomes 200, so four hits of 50 are lethal.
        health *= 2;
    }

    public void Damage(int damage, Nickname damager = null)
    {
        lastDamager = damager;
        health -= damage;

        // Any hit, even a non-lethal one, makes the character drop its held weapon.
        if (characterWeapons.weapon != null)
        {
            characterWeapons.weapon.DropWeapon();
        }

        if (health <= 0)
        {
            health = 0;
            // isDeath makes the kill count and the damager's credit happen once, even if hits keep
            // arriving after death.
            if (!isDeath)
            {
                Death();

                PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
                // A hazard or an ownerless bullet has no damager to credit.
                if (damager != null)
                {
                    damager.kills++;
                }
            }
        }

    }

    /// <summary>
    /// Makes the body limp by disabling HeadForcer, the CharacterController and every BodyPart, and
    /// drops any held weapon.
    /// </summary>
    public void Death()
    {
        nickName.Dead();
        isDeath = true;

        GetComponentInChildren<HeadForcer>().enabled = false;
        GetComponent<CharacterController>().enabled = false;
        BodyPart[] bodys = GetComponentsInChildren<BodyPart>();

        Weapon w = GetComponent<CharacterWeapons>().weapon;

        if (w != null)
        {
            w.DropWeapon();
        }

        foreach (BodyPart b in bodys)
        {
            b.enabled = false;
        }

    }

    public void Reset()
    {
        health = maxHealth * 2;
        // Fetched here if Awake has not cached it yet.
        if (nickName==null)
        {
            nickName = GetComponent<Nickname>();
        }
        nickName.Reset();

        isDeath = false;

        GetComponentInChildren<HeadForcer>().enabled = true;
        GetComponent<CharacterController>().enabled = false;
        BodyPart[] bodys = GetComponentsInChildren<BodyPart>();

        Weapon w = GetComponent<CharacterWeapons>().weapon;

        if (w != null)
        {
            w.DropWeapon();
        }

        foreach (BodyPart b in bodys)
        {
            b.enabled = true;
        }
    }
}
