/*
 * Runs the waiting room after a Photon room is joined. Awake spawns the local player with the
 * saved skin and wires up the joystick. Update counts 15 seconds on the waiting label. When the
 * count ends with fewer than two players, this client leaves for single-player in the main menu.
 * Otherwise the master sends a buffered RPCStartGame, which shows the loading screen, closes the
 * room and loads MPLevel_1. Setting gameState to Loading stops both branches from repeating. When
 * a player connects, the master pushes its countdown to every client.
 */
using ExitGames.Client.Photon;
using Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MPLobby : Photon.MonoBehaviour {
	public GameState gameState = GameState.WaitingPlayers;

	public static MPLobby instance;

	public GameObject player;

	private float gameStartTimer;
	[HideInInspector]
	public float gameTime;

	[HeaderAttribute("UI")]
	[SerializeField]
	private Text timerLabel;

	[SerializeField]
	private Text waitingPlayers;
	[SerializeField]
	private Timer timer;
	[SerializeField]
	private Text gameTimer;
	[SerializeField]
	private FadeGroup gameUI;

	[SerializeField]
	private Stick joyStick;

	public List<GameObject> skins = new List<GameObject>();

    private void Awake()
    {
		instance = this;
        // The spawn height rises by 5 per player in the room: with PlayerCount 2 the player
        // appears at y = 20, so new arrivals do not overlap.
        player = PhotonNetwork.Instantiate(skins[PlayerPrefs.GetInt("Skin")].name, new Vector3(0, 10 + (PhotonNetwork.room.PlayerCount * 5), 0), Quaternion.identity, 0);
        player.GetComponent<MPCharacterController>().joyStick = joyStick;
		PhotonNetwork.player.SetTeam(PunTeams.Team.none);
	}

    private void Start()
    {
		gameUI.UnFade(0.02f);
    }

    public void Update()
    {
        if (PhotonNetwork.isMasterClient && Input.GetKeyDown(KeyCode.L))
        {
            // AllBuffered also delivers the start to clients that join later; pressing L lets the
            // master skip the countdown.
            photonView.RPC("RPCStartGame", PhotonTargets.AllBuffered);
        }

        // The label truncates the remaining time: after 3.4 s it shows 11s.
        if (gameStartTimer < 15) {
			gameStartTimer += Time.deltaTime;
			waitingPlayers.text = "WAITING PLAYERS \n" + (int)(15 - gameStartTimer) + "s";
		}
		if (gameStartTimer >= 15 && gameState != GameState.Loading) {
			PhotonPlayer[] players = PhotonNetwork.playerList;
			// This check runs on every client, so a lone client returns to the menu whether it is
			// the master or not.
			if (players.Length < 2) {
				StartSinglePlayer();
				gameState = GameState.Loading;
			} else {
				// Non-master clients with company wait here for the master's buffered RPC.
				if (PhotonNetwork.isMasterClient) {
					photonView.RPC("RPCStartGame", PhotonTargets.AllBuffered);
					gameState = GameState.Loading;
				}
			}
		}
		
	}

	/// <summary>
	/// Turns physics back on and stops the reset for every object tagged Player.
	/// </summary>
	public void PlayersState(bool actived, int levelID = 0) {
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for (int i = 0; i < players.Length; i++) {
			MPPhysicsController controller = players[i].GetComponent<MPPhysicsController>();
			controller.EnablePhysics();
			players[i].GetComponent<CharacterParts>().StopReset();

		}
	}

	[PunRPC]
	public void RPCStartGame() {
		StartCoroutine(IStartGame());
	}

	IEnumerator IStartGame() {
		Loading.instance.Show();
		yield return new WaitForSeconds(2);
		// The room is closed before the level loads so nobody can join the match already under
		// way.
		PhotonNetwork.room.IsOpen = false;
		PhotonNetwork.LoadLevel("MPLevel_1");
	}

	[PunRPC]
	public void RPCStartingGame() {
		StartingGame();
	}

	public void StartingGame() {
		gameState = GameState.Starting;
		timerLabel.gameObject.SetActive(true);
		waitingPlayers.gameObject.SetActive(false);
	}

	public void StartSinglePlayer() {
		StartCoroutine(IStartSinglePlayer());
	}

	IEnumerator IStartSinglePlayer() {
		Loading.instance.Show();
		yield return new WaitForSeconds(2);
		// Leaves the room, saves the AutoStartSingle preference as 1, then loads MainMenu_2.
		PhotonNetwork.LeaveRoom();
		PlayerPrefs.SetInt("AutoStartSingle", 1);
		SceneManager.LoadScene("MainMenu_2");
	}
    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {

            Debug.Log("OnPhotonPlayerConnected");

            PhotonPlayer[] photonPlayers = PhotonNetwork.playerList;

            for (int i = 0; i < photonPlayers.Length; i++)
            {
                Debug.Log("Player ID: " + photonPlayers[i].ID);
              
                // Each client replaces its own elapsed countdown with the master's value through
                // RPCSendTime.
                photonView.RPC("RPCSendTime", PhotonTargets.All, gameStartTimer);
            }
        }
    }
    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {

            Debug.Log("OnPhotonPlayerDisconnected");//this method get called when other player disconnect

            PhotonPlayer[] photonPlayers = PhotonNetwork.playerList;

            for (int i = 0; i < photonPlayers.Length; i++)
            {
                Debug.Log("Player ID: " + photonPlayers[i].ID);
            }
        }

    }


    [PunRPC]
    public void RPCSendTime(float time)
    {
        gameStartTimer = time;
    }


	/// <summary>
	/// WaitingPlayers is the start state; Starting switches the labels, and Loading marks that a
	/// scene change has begun.
	/// </summary>
	public enum GameState {
		WaitingPlayers,
		Starting,
		Loading
	}
}
