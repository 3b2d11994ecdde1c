/*
 * Runs one multiplayer round over Photon, from spawning through the end-of-round handoff to the
 * next scene. Start spawns the local character and, on the master client, enough bots to make four
 * characters. Update on the master waits until every player is on the blue team, then sends
 * RPCMakeGame, and IStartGame counts down and fills the parallel characters and charParams lists.
 * During InGame, Update runs a 30-second clock and counts deaths, and the master ends the level by
 * RPC. IEndLevel slows time, reports achievements and has the master load the next level on every
 * client, while the disconnect callbacks all return to the main menu through IDisconect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Photon;

public class MPGame : Photon.MonoBehaviour
{
    public enum GameState
    {
        WaitingPlayers,
        Starting,
        Timer,
        InGame,
        EndLevel,
        End
    }
    public GameState gameState;
    /// <summary>
    /// Assigned in Start, so it refers to whichever MPGame started most recently.
    /// </summary>
    public static MPGame instance;
    public GameObject player;
    [HideInInspector]
    public MPCharacterParams lastAlived;
    [HideInInspector]
    public float gameTime;

    [SerializeField]
    [Header("UI")]
    Timer timer;
    [SerializeField]
    Text gameTimer;
    [SerializeField]
    FadeGroup gameUI;
    [SerializeField]
    GameObject pausePanel;
    [SerializeField]
    GameObject loadingPlayers;
    [SerializeField]
    public LevelInfo currentLevel;
    [SerializeField]
    public GameObject leaderBoard;
    [SerializeField]
    public GameObject leaderBoardText;
    [SerializeField]
    string nextLevelName;
    [SerializeField]
    Stick joyStick;

    /// <summary>
    /// Parallel to charParams: Update reads charParams[i] for each index of characters, so
    /// IStartGame fills both in the same order.
    /// </summary>
    public List<GameObject> characters = new List<GameObject>();
    List<MPCharacterParams> charParams = new List<MPCharacterParams>();
    /// <summary>
    /// The saved "Skin" pref indexes this list, and the chosen prefab's name is what
    /// PhotonNetwork.Instantiate receives.
    /// </summary>
    public List<GameObject> skins = new List<GameObject>();

    /// <summary>
    /// Highest dead count seen so far, so the leaderboard RPC is sent only when the count grows.
    /// </summary>
    int lastDeadPlayers;
    /// <summary>
    /// Time spent in WaitingPlayers or Starting; at 30 seconds Update starts IDisconect.
    /// </summary>
    float disconectTimer;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        instance = this;
        // Spawn height grows with room size, so with 3 players in the room the character appears
        // at y = 25.
        player = PhotonNetwork.Instantiate(skins[PlayerPrefs.GetInt("Skin")].name, new Vector3(0, 10 + PhotonNetwork.room.PlayerCount * 5, 0), Quaternion.identity, 0);

        CharacterColor playerColor = player.GetComponent<CharacterColor>();
        if (playerColor != null)
        {
            player.GetComponent<CharacterColor>().SetColor(PhotonNetwork.player.ID);
        }

        if (PhotonNetwork.isMasterClient)
        {
            int count = PhotonNetwork.playerList.Length;
            // Bots make up the difference to four: with 2 players the loop runs twice, giving bot
            // data 4 and 3, which become color indices 3 and 2.
            for (int i = 0; i < 4 - count; i++)
            {
                object[] data = new object[1];
                data[0] = 4 - i;

                GameObject bot = PhotonNetwork.Instantiate("MPBot", new Vector3(0, 10 + PhotonNetwork.room.PlayerCount * 5, 0), Quaternion.identity, 0, data);
                characters.Add(bot);

                CharacterColor botColor = bot.GetComponent<CharacterColor>();
                if (botColor != null)
                {
                    bot.GetComponent<CharacterColor>().SetColor((int)data[0] - 1);
                }
            }
        }

        UpdateLeaderboard();

        player.GetComponent<MPCharacterController>().joyStick = joyStick;
        // Blue marks this client as ready; the master's Update counts blue players, and IEndLevel
        // resets everyone to none.
        PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
    }
    [PunRPC]
    public void UpdateLeaderboard()
    {
        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // removes the old rows.
        for (int j = 0; j < leaderBoard.transform.childCount; j++)
        {
            Destroy(leaderBoard.transform.GetChild(j).gameObject);
        }
        var players = PhotonNetwork.playerList;
        int maxIndex = 0;
        int maxCount = 0;
        // Uses a strict greater-than, so a tie goes to the earliest player: scores 2, 5, 5
        // highlight index 1.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].GetScore() > maxCount)
            {
                maxIndex = i;
                maxCount = players[i].GetScore();
            }
        }
        for (int i = 0; i < players.Length; i++)
        {
            var text = Instantiate(leaderBoardText);
            text.transform.SetParent(leaderBoard.transform, false);
            text.transform.localScale = Vector3.one;
            text.GetComponent<Text>().text = players[i].NickName + " | " + players[i].GetScore() + " Kill";
            // A top score of zero highlights nobody.
            if (maxIndex == i && maxCount != 0)
                text.GetComponent<Text>().color = Color.yellow;
        }

        // Forces the grid to lay out the new rows at once.
        leaderBoard.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();
    }
    // Update is called once per frame
    public void Update()
    {
        if (gameState == GameState.WaitingPlayers || gameState == GameState.Starting)
        {
            disconectTimer += Time.deltaTime;
            // Once past 30 seconds the check passes on every later frame as well.
            if (disconectTimer >= 30)
            {
                StartCoroutine(IDisconect());
            }
        }
        if (PhotonNetwork.isMasterClient)
        {
            if (Input.GetKeyDown(KeyCode.L))
            {
                // Master-only key that ends the level for all clients.
                photonView.RPC("RPCEndLevel", PhotonTargets.AllBuffered);
            }
            if (gameState == GameState.WaitingPlayers)
            {
                int ready = 0;
                var players = PhotonNetwork.playerList;
                for (int i = 0; i < players.Length; i++)
                {
                    if (players[i].GetTeam() == PunTeams.Team.blue)
                    {
                        ready++;
                    }
                }
                Debug.Log("Players: " + players.Length + "            Ready: " + ready);
                // When all players are ready, every client gets RPCMakeGame, which moves it to
                // Starting and runs the countdown.
                if (ready == players.Length)
                {
                    photonView.RPC("RPCMakeGame", PhotonTargets.All);
                }
            }
        }

        if (gameState == GameState.InGame)
        {
            gameTime += Time.deltaTime;
            // Shows the remaining time: a gameTime of 12.4 leaves 17.6, truncated to 17 and shown
            // as "0:17".
            gameTimer.text = string.Format("{0}:{1:00}", (int)(30 - gameTime) / 60, (int)(30 - gameTime) % 60);
            if (gameTime >= 30)
            {
                // Only the master sends the end; other clients wait for the RPC.
                if (PhotonNetwork.isMasterClient)
                {
                    photonView.RPC("RPCEndLevel", PhotonTargets.AllBuffered);
                }
            }
            // With fewer than two characters in play, the client leaves for the menu.
            if (characters.Count < 2)
            {
                StartCoroutine(IDisconect());
            }

            if (PhotonNetwork.isMasterClient)
            {
                int deadCharacters = 0;
                for (int i = 0; i < characters.Count; i++)
                {
                    MPCharacterParams cparams = charParams[i];
                    if (cparams.isDeath)
                    {
                        deadCharacters++;
                    }
                    else
                    {
                        lastAlived = cparams;
                    }
                }
                if (deadCharacters > lastDeadPlayers)
                {
                    lastDeadPlayers = deadCharacters;
                    photonView.RPC("UpdateLeaderboard", PhotonTargets.AllBuffered);
                }
                Debug.Log(deadCharacters);
                // The round ends when at most one character is alive: with 4 characters, 3 deaths
                // end it.
                if (deadCharacters >= (characters.Count - 1))
                {
                    photonView.RPC("RPCEndLevel", PhotonTargets.AllBuffered);
                }
            }
        }
        else
        {
            gameTimer.text = string.Empty;
        }
    }
    [PunRPC]
    void RPCEndLevel()
    {
        // Sent AllBuffered, so clients that join later also run it.
        gameState = GameState.EndLevel;
        StartCoroutine(IEndLevel());
    }
    [PunRPC]
    void RPCMakeGame()
    {
        gameState = GameState.Starting;
        StartCoroutine(IStartGame());
    }

    IEnumerator IEndLevel()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Clearing teams makes the ready check on the next level start from zero.
            foreach (var player in PhotonNetwork.playerList)
            {
                player.SetTeam(PunTeams.Team.none);
            }
        }
        gameUI.Fade(0.1f);
        WinText.instance.Show();
        // Eases timeScale from 1 toward 0 in 0.02 steps, about 50 frames; the waits below use real
        // time because scaled time nearly stops.
        for (float i = 1; i > 0; i -= 0.02f)
        {
            Time.timeScale = i;
            yield return null;
        }
        yield return new WaitForSecondsRealtime(1);

        // Freezes every tracked character before the round is recorded.
        for (int i = 0; i < charParams.Count; i++)
        {
            MPPhysicsController body = charParams[i].GetComponent<MPPhysicsController>();
            body.DisablePhysics();
        }
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(0.3f);
        Time.timeScale = 1;
        Loading.instance.Show();

        // The round count is kept in PlayerPrefs across sessions and checked against 10, 50 and
        // 100.
        int rounds = PlayerPrefs.GetInt("Rounds") + 1;
        PlayerPrefs.SetInt("Rounds", rounds);
        int roundsPlayed = PlayerPrefs.GetInt("Rounds");
        if (roundsPlayed >= 10)
        {
            Social.ReportProgress("ACHIEVEMENT_1_ID", 100.0f, (bool success) =>
            {
            });
        }
        if (roundsPlayed >= 50)
        {
            Social.ReportProgress("ACHIEVEMENT_10_ID", 100.0f, (bool success) =>
            {
            });
            Social.ReportProgress("ACHIEVEMENT_7_ID", 100.0f, (bool success) =>
            {
            });
        }
        if (roundsPlayed >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_8_ID", 100.0f, (bool success) =>
            {
            });
        }
        // The saved kill total is checked against 10, 50 and 100, then sent as the leaderboard
        // score.
        int kills = PlayerPrefs.GetInt("Kills");
        if (kills >= 10)
        {
            Social.ReportProgress("ACHIEVEMENT_3_ID", 100.0f, (bool success) =>
            {
            });
        }
        if (kills >= 50)
        {
            Social.ReportProgress("ACHIEVEMENT_4_ID", 100.0f, (bool success) =>
            {
            });
        }
        if (kills >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_5_ID", 100.0f, (bool success) =>
            {
            });
        }
        Social.ReportScore(PlayerPrefs.GetInt("Kills"), "LEADERBOARD_BEST_PLAYERS_ID", (bool success) =>
        {
        });
        Social.ReportProgress("ACHIEVEMENT_2_ID", 100.0f, (bool success) =>
        {
        });

        // Reported when the round ended within 10 seconds of play.
        if (gameTime <= 10)
        {
            Social.ReportProgress("ACHIEVEMENT_6_ID", 100.0f, (bool success) =>
            {
            });
        }

        int ad = PlayerPrefs.GetInt("AD");
        // Alternates rounds: a stored 0 becomes 1 with no ad, and the next round resets it to 0
        // and shows an interstitial.
        if (ad >= 1)
        {
            PlayerPrefs.SetInt("AD", 0);
            cdi.ad.AdsMaster.ShowInterstitial(null, null);
        }
        else
        {
            ad += 1;
            PlayerPrefs.SetInt("AD", ad);
        }
        yield return new WaitForSecondsRealtime(1);
        // The master alone sends the load, so each client loads the next level once.
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("RPCLoadNextLevel", PhotonTargets.AllBuffered);
        }
    }

    [PunRPC]
    void RPCLoadNextLevel()
    {
        PhotonNetwork.LoadLevel(nextLevelName);
    }

    IEnumerator IStartGame()
    {
        loadingPlayers.SetActive(false);

        // Both lists are cleared here and refilled below from tagged objects, which replaces the
        // bots that Start added.
        charParams.Clear();
        characters.Clear();

        // The countdown runs in real time, and physics turns on only after it.
        timer.Play(3, 0.5f);
        yield return new WaitForSecondsRealtime(3);

        PlayersState(true);

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        characters.AddRange(players);

        for (int i = 0; i < characters.Count; i++)
        {
            var cparams = characters[i].GetComponent<MPCharacterParams>();
            // Resets each character's state before it is tracked for deaths.
            cparams.Reset();
            charParams.Add(cparams);
        }
        gameState = GameState.InGame;
        gameUI.gameObject.SetActive(true);
        gameTimer.gameObject.SetActive(true);
        gameUI.UnFade(0.1f);
    }

    /// <summary>
    /// With false, it freezes each tagged character and moves it to a spawn point chosen by a
    /// player's Photon ID, so spawnPoints needs an entry for each ID in use; with true, it turns
    /// physics back on.
    /// </summary>
    public void PlayersState(bool actived, int levelID = 0)
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        if (!actived)
        {
            for (int i = 0; i < players.Length; i++)
            {
                MPPhysicsController body = players[i].GetComponent<MPPhysicsController>();
                body.DisablePhysics();

                // Pairs the i-th tagged object with the i-th Photon player.
                int id = PhotonNetwork.playerList[i].ID;

                Vector3 spawnPoint = currentLevel.spawnPoints[id].position;

                body.Move(spawnPoint);

                players[i].GetComponent<CharacterParts>().Reset();
            }
        }
        else
        {
            for (int i = 0; i < players.Length; i++)
            {
                MPPhysicsController body = players[i].GetComponent<MPPhysicsController>();
                body.EnablePhysics();
                players[i].GetComponent<CharacterParts>().StopReset();
            }
        }
    }
    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        var players = PhotonNetwork.playerList;
        // Fewer than two players left sends this client back to the menu.
        if (players.Length < 2)
        {
            StartCoroutine(IDisconect());
        }
    }
    /// <summary>
    /// The one-second wait uses scaled time, so it lasts longer in real time while timeScale is
    /// below 1.
    /// </summary>
    IEnumerator IDisconect()
    {
        Loading.instance.Show();
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("MainMenu_2");
        PhotonNetwork.Disconnect();
    }
    /// <summary>
    /// Losing the connection, the lobby or the room all lead to the same exit.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        StartCoroutine(IDisconect());
    }

    public void OnLeftLobby()
    {
        StartCoroutine(IDisconect());
    }

    public void OnLeftRoom()
    {
        StartCoroutine(IDisconect());
    }

    /// <summary>
    /// Only shows the panel; timeScale and the game state are left as they are.
    /// </summary>
    public void Pause()
    {
        pausePanel.SetActive(true);
    }

    public void ClosePause()
    {
        pausePanel.SetActive(false);
    }
}
