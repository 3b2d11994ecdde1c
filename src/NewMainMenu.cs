/*
 * Coordinates the main menu. On first launch it shows the nickname editor and grants a starting
 * coin reward; otherwise it respawns the player, plays the camera's start animation and fades the
 * menu in. Menu navigation works by setting a target position and flag on the shared game camera.
 * Starting or stopping a game is handed off to the shared game controller. A static instance lets
 * other scripts, such as the nickname editor, call back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewMainMenu : MonoBehaviour
{
    [SerializeField] private Vector3 garderobePos;
    [SerializeField] private Vector3 selectGamePos;

    [SerializeField] private GameObject mainCamera;

    [SerializeField] private FadeGroup nickNameEditor;
    [SerializeField] private FadeGroup settingsEditor;
    [SerializeField] private FadeGroup gameUI;
    [SerializeField] private FadeGroup mainMenuUI;

    public static NewMainMenu instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Runs once the first-launch nickname entry is done and repeats the steps Start takes on later
    /// launches.
    /// </summary>
    public void NicknameEditEnd()
    {
        nickNameEditor.Fade(0.02f);
        GameController.instance.ReSpawnPlayer();
        mainCamera.GetComponent<Animator>().Play("StartFade");
        mainMenuUI.UnFade(0.02f);
        MoreGames.instance.speed = 5f;
    }

    private void Start()
    {
        // An unset key reads as 0, so this branch runs once; the flag is written at once so later
        // launches take the else branch.
        if (PlayerPrefs.GetInt("FirstStart") == 0)
        {
            nickNameEditor.gameObject.SetActive(true);
            PlayerPrefs.SetInt("FirstStart", 1);
            GetCoins.instance.ShowGeted(300, true);
        }
        else
        {
            GameController.instance.ReSpawnPlayer();
            mainCamera.GetComponent<Animator>().Play("StartFade");
            mainMenuUI.UnFade(0.02f);
            MoreGames.instance.speed = 5f;
        }

        // The flag is cleared before StartGame so the automatic start happens only once per
        // setting.
        if (PlayerPrefs.GetInt("AutoStartSingle") == 1)
        {
            PlayerPrefs.SetInt("AutoStartSingle", 0);
            StartGame();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OpenMainMenu();
        }
    }

    public void OpenNicknameEditor()
    {
        nickNameEditor.gameObject.SetActive(true);
        nickNameEditor.UnFade();
    }

    public void OpenSettings()
    {
        settingsEditor.UnFade(0.05f);
        settingsEditor.GetComponent<SettingsEditor>().inSettings = true;
    }

    public void CloseSettings()
    {
        settingsEditor.Fade(0.05f);
    }

    public void OpenGarderobe()
    {
        GameCamera.instance.moveToPos = true;
        GameCamera.instance.movePos = garderobePos;
    }

    public void OpenSelectGame()
    {
        GameCamera.instance.moveToPos = true;
        GameCamera.instance.movePos = selectGamePos;
    }

    /// <summary>
    /// Only the move flag is cleared; movePos keeps its last value.
    /// </summary>
    public void OpenMainMenu()
    {
        GameCamera.instance.moveToPos = false;
    }

    public void StartGame()
    {
        mainMenuUI.Fade();
        GameCamera.instance.moveToPos = false;
        GameCamera.instance.movePos = selectGamePos;
        GameController.instance.StartGame();
    }

    public void StartMultiplayer()
    {
        gameUI.Fade();
        GameController.instance.StartMultiplayer();
    }

    public void StopGame()
    {
        StartCoroutine(IStopGame());
    }

    private IEnumerator IStopGame()
    {
        LevelChanger.instance.MainMenu();
        GameController.instance.StopGame();
        MoreGames.instance.speed = 5f;
        // The waits stagger the hand-off: the controller enters its menu state one second after
        // stopping, and the menu UI fades in two seconds after that, three seconds in all.
        yield return new WaitForSeconds(1);
        GameController.instance.MainMenu();
        yield return new WaitForSeconds(2);
        mainMenuUI.UnFade();
    }

}
