/*
 * Switches a character between live physics and a frozen state moved by script. Start collects
 * every child rigidbody and collider once. In the lobby scene it turns them on; elsewhere it
 * freezes the character and glides it to its spawn point. While frozen, Update eases the transform
 * toward the position given to Move.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class MPPhysicsController : Photon.MonoBehaviour
{
    [SerializeField]    private bool isBot;
    [SerializeField] public bool autoDisablePhysics;
    private List<Rigidbody2D> rbs  = new List<Rigidbody2D>();
    private List<Collider2D>  cols = new List<Collider2D>();

    private Vector3 movePosition = Vector3.zero;
    private bool physicsState = true;

    private void Start()
    {
        rbs.AddRange(GetComponentsInChildren<Rigidbody2D>());
        cols.AddRange(GetComponentsInChildren<Collider2D>());

        if (SceneManager.GetActiveScene().name == "MPLobby")
        {
            PlayersState(true);
        }
        else
        {
            PlayersState(false);
        }
    }

    public void DisablePhysics()
    {
        Debug.Log("DisablePhysics");
        GetComponent<MPCharacterController>().enabled = false;
        foreach (Rigidbody2D rb in rbs)
        {
            rb.simulated = false;
            physicsState = false;
            // Clears leftover velocity so no motion carries over when simulation starts again.
            rb.velocity = Vector2.zero;
        }

        foreach (Collider2D col in cols)
        {
            col.enabled = false;
        }
    }

    public void EnablePhysics()
    {
        GetComponent<MPCharacterController>().enabled = true;
        foreach (Rigidbody2D rb in rbs)
        {
            rb.simulated = true;
            physicsState = true;
        }

        foreach (Collider2D col in cols)
        {
            col.enabled = true;
        }
    }

    public void Move(Vector3 movePos) => movePosition = movePos;

    /// <summary>
    /// Each frame closes 5 × deltaTime of the remaining gap, about 8% at 60 frames per second, so
    /// the motion slows as it nears the target.
    /// </summary>
    public void Update() { if (!physicsState) transform.position = Vector3.Lerp(transform.position, movePosition, Time.deltaTime * 5f); }

    public void PlayersState(bool actived)
    {
        int id = 0;

        if (!isBot)
        {
            // Human players use their Photon owner id; bots use the first instantiation value
            // instead.
            id = photonView.ownerId;
        }
        else
        {
            id = (int)photonView.instantiationData[0];
        }

        if (!actived)
        {
            MPPhysicsController physics = gameObject.GetComponent<MPPhysicsController>();

            physics.DisablePhysics();
            Debug.Log("Player ID " + id);
            // Ids count from 1, so id 1 uses spawnPoints[0]; an id above the number of spawn
            // points throws.
            Vector3 pos = MPGame.instance.currentLevel.spawnPoints[id - 1].position;
            physics.Move(pos);
            gameObject.GetComponent<CharacterParts>().Reset();
        }
        else
        {
            MPPhysicsController physics = gameObject.GetComponent<MPPhysicsController>();

            physics.EnablePhysics();
            gameObject.GetComponent<CharacterParts>().StopReset();
        }
    }
}
