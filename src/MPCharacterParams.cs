/*
 * Tracks a networked character's health and death. Only the master client applies damage, gives
 * the killer a score point and broadcasts a death RPC. Every client then turns off the character's
 * head forcer, controller and body parts, and shows its nickname as dead. Reset and its RPC bring
 * the character back.
 */
using UnityEngine;

public class MPCharacterParams : Photon.MonoBehaviour
{
    private CharacterParts charParts;
    private CharacterWeapons characterWeapons;
    private Nickname nickName;

    public bool randomize = false;
    public LayerMask damagedLayers;
    public LayerMask worldLayers;
    public Gradient healthGradient;

    [Header("Character Params:")]
    public int health = 100;
    public int maxHealth = 100;
    public bool isDeath;
    public float movementSpeed = 100;
    public float randomizePower = 2;

    private int lastDamager;

    private void Awake()
    {
        charParts = GetComponent<CharacterParts>();
        nickName = GetComponent<Nickname>();
        characterWeapons = GetComponent<CharacterWeapons>();
    }

    /// <summary>
    /// Other clients ignore this call, so damage has to reach the master to count. Example: health
    /// 100 and damage 30 leave 70; a later damage of 80 gives -10, which is clamped to 0 and runs
    /// the death path once, while isDeath is still false.
    /// </summary>
    public void Damage(int damage, int idOwner)
    {
        if (PhotonNetwork.isMasterClient)
        {
            lastDamager = idOwner;
            health -= damage;

            if (health <= 0)
            {
                health = 0;
                if (!isDeath)
                {
                    Debug.Log("SetScore");
                    // An idOwner of 228 still kills the character but gives no score point.
                    if (lastDamager != 228)
                    {
                        PhotonPlayer killer = PhotonPlayer.Find(lastDamager);
                        if (killer != null)
                        {
                            killer.SetScore(killer.GetScore() + 1);
                        }
                    }

                    // Sent to all clients, the master included, so each one runs Death locally and
                    // the killer's own client counts the kill.
                    photonView.RPC("RPCDeath", PhotonTargets.All, lastDamager);
                    return;
                }
            }
        }
    }

    public void Death()
    {
        isDeath = true;
        GetComponentInChildren<MPHeadForcer>().enabled = false;
        GetComponent<MPCharacterController>().enabled = false;
        GetComponent<MPNickname>().Dead();
        MPBodyPart[] parts = GetComponentsInChildren<MPBodyPart>();
        foreach (var part in parts)
        {
            part.enabled = false;
        }
    }

    public void Reset()
    {
        // Brings the character back with health at twice maxHealth, for example 200 for the
        // default 100.
        health = maxHealth * 2;
        isDeath = false;
    }

    [PunRPC] public void RPCDeath(int idOwner)
    {
        // The local kill counter grows when the local player made the kill.
        if (PhotonNetwork.player.ID == idOwner)
        {
            PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
        }
        Death();
    }

    [PunRPC] public void RPCReset() => Reset();
}
