/*
 * Opens the platform's achievements screen when a UI button calls OnClick.
 */
using UnityEngine;

public class AchivementTrigger : MonoBehaviour {

	public void OnClick()
	{
		UnityEngine.Social.ShowAchievementsUI();
	}
}
