using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public enum GameState
    {
        Paused,
        InGame,
        EndLevel,
        LevelChanging,
        Starting,
        Ended
    }

    // Is the game start screen or players menu or settings(pause) mode on
    public GameState currentState = GameState.Starting; // Start only at Starting State {Ball Player Exist}
    public GameObject player; // Ball player for menu

    // List of player characters
    public List<GameObject> characters = new List<GameObject>();

    // List of players characters parameters
    public List<CharacterParams> charParams = new List<CharacterParams>();

    // List of all player skins
    public List<GameObject> skins = new List<GameObject>();

    // GameController instance for others access
    public static GameController instance;

    // Attached UI components
    [SerializeField]
    private LevelChanger levelChanger;
    [SerializeField]
    private Timer timer;
    [SerializeField]
    private FadeGroup GameUI;
    [SerializeField]
    private GameObject pauseButton;
    [SerializeField]
    private Text gameTimer;
    [SerializeField]
    private Text roundsText; 
    [SerializeField]
    private Text moneyText;
    [SerializeField]
    private GameObject pausePanel;
    public GameEndUI gameEndUI;
    public Stick androidJoystick;
    public Stick androidJoystickAim;

    // Count how much levels were played at current game session
    private int playedLevels;

    // The time that passed from the last start of the game
    [HideInInspector]
    public float gameTime;

    // Last alived player name for win wall text
    [HideInInspector]
    public string winName;
    [HideInInspector]
    public CharacterParams lastAlived;

    // Awake is called on creation
    public void Awake()
    {
        // Assign self instance
        instance = this;

        PhotonNetwork.AuthValues = new AuthenticationValues();
        // Two random numbers in 0..9999999 are joined as text, e.g. 12345 and 678 give "12345678".
        PhotonNetwork.AuthValues.UserId = UnityEngine.Random.Range(0, 10000000).ToString() + string.Empty + UnityEngine.Random.Range(0, 10000000);
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.automaticallySyncScene = false;

        PhotonNetwork.ConnectUsingSettings("0.2");
        cdi.ad.AdsMaster.HideBanner();

        // Disable all character components, referenced in Character script
        DisableCharacters();

        cdi.ad.AdsMasterSettingLoader.Instance.hideBanner();
    }

    public void DisableCharacters()
    {
        // Only the first three characters exist at Awake; the fourth slot is the player added by
        // ReSpawnPlayer.
        for (int i = 0; i < 3; i++)
        {
            PhysicsController phys = characters[i].GetComponent<PhysicsController>();
            phys.DisablePhysics();
            // Characters are parked 30 units up, out of play, until a round enables them.
            phys.Move(Vector3.up * 30);
        }
    }

    public void ReSpawnPlayer()
    {
        NewMainMenu.instance.OpenMainMenu();

        // More than three means an earlier spawned player is still listed; removing it keeps the
        // list at four.
        if (characters.Count > 3)
        {
            characters.Remove(player);
            Destroy(player);
        }

        // A missing "Skin" key reads as 0, which selects the first skin.
        player = Instantiate(skins[PlayerPrefs.GetInt("Skin")]);
        player.transform.position = new Vector3(0, 10, 0);
        player.GetComponent<PhysicsController>().EnablePhysics();

        characters.Add(player);

        // Any exception while collecting is discarded, leaving charParams with the entries
        // gathered so far.
        try
        {
            charParams.Clear();
            for (int i = 0; i < 4; i++)
            {
                CharacterParams newParam = characters[i].GetComponent<CharacterParams>();
                charParams.Add(newParam);
            }
        } catch (Exception)
        {
        }
        // Disable all character components, referenced in Character script
        for (int i = 0; i < 4; i++)
        {
            PhysicsController phys = characters[i].GetComponent<PhysicsController>();
            phys.DisablePhysics();
            phys.Move(Vector3.up * 30);
        }

        MainMenu();
    }

    public void StopGame()
    {
        cdi.ad.AdsMasterSettingLoader.Instance.hideBanner();
        cdi.ad.AdsMaster.HideBanner();


        // A round still starting must not go on to enable the fighters.
        StopAllCoroutines();
        currentState = GameState.Starting;

        // A pause or round end may have left timeScale at 0, so it is restored here.
        Time.timeScale = 1.0f;

        pausePanel.SetActive(false);
        GameUI.Fade(0.02f);
        pauseButton.SetActive(false);

        // Reset all character parameters
        for (int i = 0; i < 4; i++)
        {
            charParams[i].Reset();
        }
    }

    public void MainMenu()
    {
        player.transform.position = new Vector3(0, 30, 0);
        player.GetComponent<CharacterParts>().StopReset();
        player.GetComponent<PhysicsController>().EnablePhysics();
        player.GetComponent<PhysicsController>().autoJump = true;
        UpdateStats();
    }

    public void UpdateStats()
    {
        roundsText.text = PlayerPrefs.GetInt("Rounds") + string.Empty;
        moneyText.text = PlayerPrefs.GetInt("Money") + string.Empty;
    }

    // Update is called once per frame
    public void Update()
    {
        // Debug key -- O - Respawn player
        if (Input.GetKeyDown(KeyCode.O))
        {
            ReSpawnPlayer();
        }

        // Escape key check
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Pause if InGame
            if (currentState == GameState.InGame)
            {
                // Returning here keeps the same key press from also reaching the unpause check.
                Pause();
                return;
            }
            // UN pause if the current state is Pause
            if (currentState == GameState.Paused)
            {
                UnPause();
                return;
            }
        }

        // If currentstate is InGame, then update GameTimer
        if (currentState == GameState.InGame)
        {
            gameTime += Time.deltaTime;
            // Shows the time left out of 30 seconds as m:ss, e.g. gameTime 12.4 gives 17, shown as
            // "0:17".
            gameTimer.text = string.Format("{0}:{1:00}", (int)(30 - gameTime) / 60, (int)(30 - gameTime) % 60);

            if (gameTime >= 30) EndLevel();

            // With four characters, three deaths leave at most one alive; lastAlived keeps the
            // last living one in index order.
            int deathCounter = 0;

            // Check if all players is dead
            for (int i = 0; i < 4; i++)
            {
                CharacterParams charParam = charParams[i];
                if (charParam.isDeath)
                {
                    deathCounter++;
                }
                else lastAlived = charParam;
            }

            // If all characters is dead -> End Level
            if (deathCounter >= 3 && currentState == GameState.InGame) EndLevel();
        }
        else
        {
            // Empty game timer text
            gameTimer.text = string.Empty;
        }
    }

    public void StartGame()
    {
        // Starting is allowed only from EndLevel or Starting, so a second call during a round or
        // level change does nothing.
        if (this.currentState == GameState.EndLevel || this.currentState == GameState.Starting) StartCoroutine(IStartGame());
    }

    public void StartMultiplayer()
    {
        if (this.currentState == GameState.EndLevel || this.currentState == GameState.Starting) StartCoroutine(IStartMultiplayer());
    }

    IEnumerator IStartGame()
    {
        cdi.ad.AdsMasterSettingLoader.Instance.showBanner();
        cdi.ad.AdsMaster.ShowBanner(null);

        gameTime = 0;
        currentState = GameState.LevelChanging;
        levelChanger.ChangeLevel();
        // Reset all character parameters
        for (int i = 0; i < 4; i++)
        {
            charParams[i].Reset();
        }

        // Wait LevelChanger animation
        yield return new WaitForSeconds(1);

        timer.Play(3, 0.15f);

        // InGame is set one second before physics is enabled, so gameTime already counts during
        // that wait.
        currentState = GameState.InGame;

        // Wait some seconds before play
        yield return new WaitForSeconds(1);

        GameUI.gameObject.SetActive(true);
        pauseButton.SetActive(true);
        gameTimer.gameObject.SetActive(true);
        GameUI.UnFade(0.1f);

        // Enable all character components, referenced in Character script
        for (int i = 0; i < 4; i++)
        {
            characters[i].gameObject.SetActive(true);
            PhysicsController phys = characters[i].GetComponent<PhysicsController>();
            phys.EnablePhysics();
            characters[i].GetComponent<CharacterParts>().StopReset();
        }
    }

    IEnumerator IStartMultiplayer()
    {
        yield return new WaitForSeconds(1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("MPMenu");
    }

    public void EndLevel()
    {
        // Stop all running coroutines
        StopAllCoroutines();
        // IEndLevel runs synchronously up to its first yield, so currentState becomes EndLevel in
        // this same frame and Update stops calling EndLevel again.
        StartCoroutine(IEndLevel());
    }


    IEnumerator IEndLevel()
    {
        // If the player died, the winner is the last living character found by Update's scan;
        // otherwise it is the player.
        if (player.GetComponent<CharacterParams>().isDeath)
        {
            winName = lastAlived.GetComponent<Nickname>().nickName;
        }
        else
        {
            winName = player.GetComponent<Nickname>().nickName;
        }

        // GetInt returns 0 when the key is missing, so the first round stores 1.
        PlayerPrefs.SetInt("Rounds", PlayerPrefs.GetInt("Rounds") + 1);

        int roundsCount = PlayerPrefs.GetInt("Rounds");

        // Thresholds are cumulative and checked every round, so each reached achievement is
        // reported again on later rounds.
        if (roundsCount >= 10)
        {
            // Unlock an achievement
            Social.ReportProgress("CgkIi5iblcAWEAIQBw", 100.0f, (bool success) => {
            });
        }
        if (roundsCount >= 50)
        {
            // Unlock an achievement
            Social.ReportProgress("CgkIi5iblcAWEAIQBQ", 100.0f, (bool success) => {
            });

            // Unlock an achievement
            Social.ReportProgress("CgkIi5iblcAWEAIQCA", 100.0f, (bool success) => {
            });
        }
        if (roundsCount >= 100)
        {
            // Unlock an achievement
            Social.ReportProgress("CgkIi5iblcAWEAIQCQ", 100.0f, (bool success) => {
            });
        }

        // * Start full screen ad
        cdi.ad.AdsMasterSettingLoader.Instance.ShowInterstitial();
        currentState = GameState.EndLevel;
        GameUI.Fade(0.1f);

        WinText.instance.Show();
        // Stepping by 0.02 per rendered frame eases timeScale from 1 toward 0 over about 50
        // frames, whatever the current scale is.
        for (float f = 1; f > 0; f -= 0.02f)
        {
            Time.timeScale = f;
            yield return null;
        }

        // Realtime waits are needed here because timeScale is near or at 0, which would stall a
        // scaled WaitForSeconds.
        yield return new WaitForSecondsRealtime(1);

        // Stop all players;
        for (int i = 0; i < 4; i++)
        {
            PhysicsController phys = characters[i].GetComponent<PhysicsController>();
            phys.DisablePhysics();
        }
        Time.timeScale = 0;

        yield return new WaitForSecondsRealtime(0.3f);
        gameEndUI.gameObject.SetActive(true);

        gameEndUI.ShowPanel();

        // Kills is only read here; this class never writes it.
        int killCount = PlayerPrefs.GetInt("Kills");

        if (killCount >= 10)
        {
            // Unlock an achievement
            Social.ReportProgress("CgkIi5iblcAWEAIQAg", 100.0f, (bool success) => {
            });
        }
        if (killCount >= 50)
        {
            // Unlock an achievement
            Social.ReportProgress("CgkIi5iblcAWEAIQAw", 100.0f, (bool success) => {
            });
        }
        if (killCount >= 100)
        {
            // Unlock an achievement
            Social.ReportProgress("CgkIi5iblcAWEAIQBA", 100.0f, (bool success) => {
            });
        }

        // Submit the high scores
        Social.ReportScore(PlayerPrefs.GetInt("Kills"), "CgkIi5iblcAWEAIQCg", (bool success) => {
        });

        // Unlock an achievement
        Social.ReportProgress("CgkIi5iblcAWEAIQAQ", 100.0f, (bool success) => {
        });

        // Scale goes back to 1 only after the end panel and reports, so the frozen frame stays
        // visible until then.
        Time.timeScale = 1;
    }

    public void Pause()
    {
        this.currentState = GameState.Paused;
        Time.timeScale = 0;
        pausePanel.SetActive(true);
    }

    public void UnPause()
    {
        // Unpausing always returns to InGame, whatever state preceded the pause.
        this.currentState = GameState.InGame;
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }
}
