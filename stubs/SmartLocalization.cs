// Stand-in for SmartLocalization's LanguageManager: language switching and its event. The system
// language is read from the machine's UI culture.
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class SmartCultureInfo
	{
		public string languageCode;
		public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
	}

	public class LanguageManager
	{
		static LanguageManager instance;
		public static LanguageManager Instance => instance ?? (instance = new LanguageManager());
		public static bool HasInstance => instance != null;
		public event ChangeLanguageEventHandler OnChangeLanguage;
		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; } = new SmartCultureInfo("en");

		static LanguageManager() { Host.ResetHooks += () => instance = null; }

		/// <summary>The manager is no scene object here, so it always outlives scene loads.</summary>
		public static void SetDontDestroyOnLoad() { }

		public string GetSystemLanguageEnglishName()
		{
			CultureInfo c = CultureInfo.CurrentUICulture;
			while (!c.IsNeutralCulture && c.Parent != c && !Equals(c.Parent, CultureInfo.InvariantCulture)) c = c.Parent;
			return c.Equals(CultureInfo.InvariantCulture) ? "English" : c.EnglishName;
		}

		public void ChangeLanguage(string languageCode)
		{
			CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
			Debug.Log("Language: " + languageCode);
			OnChangeLanguage?.Invoke(this);
		}
	}
}
