/*
 * Activates one of two promo panels based on the system language reported by the localization
 * manager, and opens a store page.
 */
using UnityEngine;

public class OurGames : MonoBehaviour
{
    public GameObject ourGames;
    public GameObject ourGamesRus;

    private void Awake()
    {
        switch (SmartLocalization.LanguageManager.Instance.GetSystemLanguageEnglishName())
        {
            case "Russian":
                ourGamesRus.SetActive(true);
                break;
            case "English":
                ourGames.SetActive(true);
                break;
            // Any language other than Russian, English included, gets the same panel.
            default:
                ourGames.SetActive(true);
                break;
        }
    }

    public void OpenUrl()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=LanbeRia");
    }
}
