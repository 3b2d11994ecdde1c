/*
 * Shows the end-of-round panel: fades it in, formats the round time, decides win, lose or draw
 * from the last survivor and the alive count, shows the earned coins and adds them to the saved
 * Money total. Its buttons either restart through GameController, return to the menu, or play a
 * rewarded ad whose callback adds the same coins again and shows the doubled figure. The fade
 * group is fetched in Awake, so ShowPanel and the buttons rely on Awake having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEndUI : MonoBehaviour
{
    private FadeGroup fadeGroup;
    
    [Header("UI")]
    [SerializeField] private Text gameTime;
    [SerializeField] private Text score;
    [SerializeField] private Text whoWin;
    [SerializeField] private GameObject youWin;
    [SerializeField] private GameObject youLose;
    [SerializeField] private GameObject draw;
    [SerializeField] private Image nickNameBackground;
    
    [Header("Colors")] 
    [SerializeField] private Color winColor;
    [SerializeField] private Color loseColor;
    [SerializeField] private Color drawColor;

    private void Awake()
    {
        fadeGroup = GetComponent<FadeGroup>();
    }

    public void ShowPanel()
    {
        fadeGroup.UnFade(0.02f);
        
        float time = GameController.instance.gameTime;
        // Truncates to whole seconds, then splits them into minutes and zero-padded seconds, so
        // 125.7 gives "2:05".
        gameTime.text = $"{(int)time / 60}:{(int)time % 60:00}";

        Nickname winner = GameController.instance.lastAlived.GetComponent<Nickname>();

        if (winner.nickName == GameController.instance.player.GetComponent<Nickname>().nickName)
        {
            int alivePlayers = 0;
            for (int i = 0; i < 4; i++)
            {
                CharacterParams cp = GameController.instance.charParams[i];
                
                if (cp.isDeath == false)
                {
                    alivePlayers++;
                }
            }

            // Even when the player is the last survivor, the result is a draw unless exactly one
            // of the four character slots is alive; for example, two alive gives a draw and one
            // gives a win.
            if (alivePlayers > 1 || alivePlayers == 0)
            {
                draw.SetActive(true);
                youWin.gameObject.SetActive(false);
                youLose.gameObject.SetActive(false);
                nickNameBackground.color = drawColor;
            }
            else
            {
                draw.SetActive(false);
                youWin.gameObject.SetActive(true);
                youLose.gameObject.SetActive(false);
                nickNameBackground.color = winColor;
            }
        }
        else
        {
            draw.SetActive(false);
            youWin.gameObject.SetActive(false);
            youLose.gameObject.SetActive(true);
            nickNameBackground.color = loseColor;
        }

        whoWin.text = winner.nickName;

        
        // Coins are five per kill of the player's plus five, so 3 kills give 20.
        int scoreMult = GameController.instance.player.GetComponent<Nickname>().kills * 5;
        scoreMult += 5;
        score.text = scoreMult + string.Empty;
        
        if (GameController.instance.gameTime <= 10f)
        {
            // If the game lasted 10 seconds or less, give the 'Georgia Jogger' achievement
            
            Social.ReportProgress(GPGSIds.achievement_georgia_jogger, 100, success => 
            {
            });
        }
        
        // Money reads as 0 when it has never been set, so a first round with 3 kills stores 20.
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + scoreMult);
        
    }

    public void MultMoney()
    {
        cdi.ad.AdsMasterSettingLoader.Instance.GameOver();
        cdi.ad.AdsMaster.ShowReward(adsCallback);
    }
    
    public void LoadNextLevel()
    {
        GameController.instance.StartGame();

        fadeGroup.Fade(0.02f);
    }
    
    public void MainMenu()
    {
        NewMainMenu.instance.StopGame();
        fadeGroup.Fade(0.02f);
    }

    private void adsCallback(bool success)
    {
        if (success)
        {
            int scoreMult = GameController.instance.player.GetComponent<Nickname>().kills * 5;
            scoreMult += 5;
            scoreMult *= 2;
            score.text = scoreMult + string.Empty;
            // Half of the doubled value is the base amount again, so with 3 kills the panel shows
            // 40 and Money gains another 20.
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + scoreMult / 2);
        }
    }
}
