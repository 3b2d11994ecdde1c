/*
 * Startup step that picks the localization language, resets ad flags, caps the frame rate at 60
 * and opens the MainMenu_2 scene. It also gives a default nickname when none is stored and, once,
 * clears saved money and all outfit selections, marking the reset with IsUpdate_2.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour
{
	public Preloader()
	{
	}

	private void Start()
	{
		LanguageManager.SetDontDestroyOnLoad();
		string systemLanguageEnglishName = LanguageManager.Instance.GetSystemLanguageEnglishName();
		if (systemLanguageEnglishName == "Russian")
		{
			LanguageManager.Instance.ChangeLanguage("ru-RU");
		}
		else if (systemLanguageEnglishName == "English")
		{
			LanguageManager.Instance.ChangeLanguage("en");
		}
		else
		{
			LanguageManager.Instance.ChangeLanguage("en");
		}
		LanguageManager.Instance.ChangeLanguage("en");
		PlayerPrefs.SetInt("AD", 0);
		PlayerPrefs.SetInt("Banner", 0);
		// LoadScene takes effect on the next frame, so the rest of Start still runs here.
		SceneManager.LoadScene("MainMenu_2");
		Application.targetFrameRate = 60;
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("Nickname")))
		{
			PlayerPrefs.SetString("Nickname", "Player");
		}
		// IsUpdate_2 reads 0 when absent, so this block runs on a fresh install and never again
		// after it sets the flag to 1.
		if (PlayerPrefs.GetInt("IsUpdate_2") == 0)
		{
			PlayerPrefs.SetInt("Money", 0);
			PlayerPrefs.SetInt("FirstStart", 0);
			PlayerPrefs.SetString("Nickname", "Player");
			PlayerPrefs.SetInt("IsUpdate_2", 1);
			PlayerPrefs.SetInt("Skin", 0);
			PlayerPrefs.SetInt("G_Mask", 0);
			PlayerPrefs.SetInt("G_Body", 0);
			PlayerPrefs.SetInt("G_Pant", 0);
			PlayerPrefs.SetInt("G_Skin_SelectorID", 0);
			PlayerPrefs.SetInt("G_Skin_Selection", 0);
			PlayerPrefs.SetInt("G_Head_SelectorID", 0);
			PlayerPrefs.SetInt("G_Head_Selection", 0);
			PlayerPrefs.SetInt("G_Body_SelectorID", 0);
			PlayerPrefs.SetInt("G_Body_Selection", 0);
			PlayerPrefs.SetInt("G_Pant_SelectorID", 0);
			PlayerPrefs.SetInt("G_Pant_Selection", 0);
		}
	}
}
