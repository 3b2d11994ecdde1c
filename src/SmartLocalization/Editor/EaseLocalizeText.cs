/*
 * Shows either its rus or eng text in the sibling Text, picking by the loaded culture code when it
 * starts and again on every language change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	[RequireComponent(typeof(Text))]
	public class EaseLocalizeText : MonoBehaviour
	{
		private Text textObject;

		[Multiline]
		public string rus = string.Empty;

		[Multiline]
		public string eng = string.Empty;

		public EaseLocalizeText()
		{
		}

		private void Start()
		{
			this.textObject = base.GetComponent<Text>();
			LanguageManager instance = LanguageManager.Instance;
			instance.OnChangeLanguage += new ChangeLanguageEventHandler(this.OnChangeLanguage);
			this.OnChangeLanguage(instance);
		}

		private void OnDestroy()
		{
			if (LanguageManager.HasInstance)
			{
				// A new delegate over the same method compares equal, so this removes the handler
				// added in Start.
				LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(this.OnChangeLanguage);
			}
		}

		private void OnChangeLanguage(LanguageManager languageManager)
		{
			UnityEngine.Debug.Log(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
			string languageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
			if (languageCode != null)
			{
				if (languageCode == "en")
				{
					this.textObject.text = this.eng;
					return;
				}
				if (languageCode == "ru-RU")
				{
					this.textObject.text = this.rus;
					return;
				}
			}
			// A null code or any code other than en and ru-RU falls back to English.
			this.textObject.text = this.eng;
		}
	}
}
