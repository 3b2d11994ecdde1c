/*
 * Checks the main menu flows through typed commands on a fresh prefs file per test: first start
 * and defaults, nickname, settings, wardrobe, shop, coin video, social screens and level
 * unlocking. Saved values are read back from PlayerPrefs after each action. Restart reuses the
 * same prefs file, so tests that restart check what survives a relaunch. Starting money is 300,
 * and the shop and video sums below are counted from it.
 */
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void Launch_ResetsSaveDataOnceSetsDefaultsAndOpensTheMenu()
	{
		Do("wait 1");
		Assert.Equal("MainMenu_2", Host.ActiveScene);
		Assert.Equal("en", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Assert.Equal("Player", PlayerPrefs.GetString("Nickname"));
		// Set after the first launch; it must still be 2 after restarting, so the save data is
		// reset only once.
		PlayerPrefs.SetInt("G_Mask", 2);
		Restart();
		Do("wait 1");
		Assert.Equal(2, PlayerPrefs.GetInt("G_Mask"));
	}

	[Fact]
	public void FirstStart_OpensTheNicknameEditorAndPays300_LaterStartsShowTheMenu()
	{
		Do("wait 1");
		Assert.True(Obj("NicknameEditor").activeInHierarchy);
		Assert.Equal(300, PlayerPrefs.GetInt("Money"));
		Assert.Null(Player);
		Restart();
		Do("wait 3");
		Assert.False(Obj("NicknameEditor").activeInHierarchy);
		Assert.Equal(1, Find<CanvasGroup>("MainMenuUI").alpha);
		Assert.NotNull(Player);
		// Still 300 after the second start, so the starting coins are paid only on the first.
		Assert.Equal(300, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void Nickname_EditSavesAndRespawnsWithTheLabel_EmptyShowsPlayer()
	{
		Do("wait 1", "type NicknameField Hero");
		Assert.Equal("Hero", PlayerPrefs.GetString("Nickname"));
		Assert.Equal("Hero", Player.GetComponentInChildren<TextMesh>().text);
		Do("click ConfirmNicknameButton", "wait 3");
		Assert.Equal(0, Find<CanvasGroup>("NicknameEditor").alpha);
		// A type command with no text clears the field, and the label then falls back to Player.
		Do("type NicknameField", "wait 1");
		Assert.Equal("Player", Player.GetComponentInChildren<TextMesh>().text);
	}

	[Fact]
	public void Settings_OpenCloseTabsAndTheEffectsToggleSurvivesARestart()
	{
		ToMenu();
		Do("click SettingsButton", "wait 1");
		Assert.Equal(1, Find<CanvasGroup>("Settings").alpha);
		Do("click GraphicsTab");
		Assert.True(Obj("GraphicsPanel").activeSelf);
		Assert.False(Obj("GamePanel").activeSelf);
		Assert.Equal(Color.white, Find<Button>("GameTab").colors.normalColor);
		// Escape closes the open settings panel as the close button does.
		Do("key Escape", "wait 1");
		Assert.Equal(0, Find<CanvasGroup>("Settings").alpha);
		Do("click SettingsButton", "wait 1", "click CloseSettingsButton", "wait 1");
		Assert.Equal(0, Find<CanvasGroup>("Settings").alpha);
		Assert.True(Find<Toggle>("EffectsToggle").isOn);
		// Turning the toggle off must be saved: after Restart both the toggle and GameSettings
		// read false.
		Do("toggle EffectsToggle");
		Restart();
		Do("wait 1");
		Assert.False(Find<Toggle>("EffectsToggle").isOn);
		Assert.False(GameSettings.Instance.effects);
	}

	[Fact]
	public void Wardrobe_OpensByDoorOrButton_ChangesAreSavedAndWorn()
	{
		ToMenu();
		// Walking left until the camera heads for its wardrobe position leaves the player's head
		// between x -25 and -19.
		Walk(-1, () => GameCamera.instance.moveToPos);
		Assert.InRange(Parts(Player).head.position.x, -25, -19);
		Do("wait 1", "click NextBody", "click PrevPants");
		// From all zeros, NextBody gives body 1, and PrevPants on the first pants leaves 0.
		Assert.Equal(new[] { 0, 1, 0 }, new[] { "G_Mask", "G_Body", "G_Pant" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.True(Parts(Player).spineUpper.transform.Find("Body1").gameObject.activeSelf);
		Do("click CloseWardrobeButton");
		Assert.False(GameCamera.instance.moveToPos);
		// With the wardrobe closed its buttons are not in the scene, so Command answers with this
		// message instead of the empty string.
		Assert.Equal("no button NextMask in MainMenu_2", Game.Command("click NextMask"));
		// Three NextMask clicks from mask 0 leave mask 2, and only that mask is shown on the head.
		Do("click WardrobeButton", "click NextMask", "click NextMask", "click NextMask");
		Assert.Equal(2, PlayerPrefs.GetInt("G_Mask"));
		Assert.True(Parts(Player).head.transform.Find("Mask2").gameObject.activeSelf);
		Assert.False(Parts(Player).head.transform.Find("Mask0").gameObject.activeSelf);
	}

	[Fact]
	public void Shop_BuysTheBrowsedItemForItsPrice_TooFewCoinsOffersTheVideo()
	{
		ToMenu();
		Do("click HeadsTab", "click NextItem");
		Assert.True(Obj("BuyButton").activeSelf);
		Do("click BuyButton");
		// The first head costs 100: 300 becomes 200, and the item is marked owned and worn at
		// once.
		Assert.Equal(200, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Head1"));
		Assert.Equal(1, PlayerPrefs.GetInt("G_Mask"));
		Assert.False(Obj("BuyButton").activeSelf);
		Do("click PantsTab", "click NextItem", "click NextItem", "click BuyButton");
		// The second pants cost the remaining 200; with 0 coins the body purchase fails, stays
		// unowned and opens the video offer.
		Assert.Equal(0, PlayerPrefs.GetInt("Money"));
		Do("click BodiesTab", "click NextItem", "click BuyButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Body1"));
		Assert.True(Obj("VideoOffer").activeSelf);
	}

	[Fact]
	public void CoinsForAVideo_Pays300()
	{
		ToMenu();
		Do("click FreeCoinsButton", "click WatchVideoButton");
		// 300 starting coins plus 300 for the video.
		Assert.Equal(600, PlayerPrefs.GetInt("Money"));
		Assert.Contains("300", Find<Text>("CoinsText").text);
		Assert.Contains("coins!", Find<Text>("CoinsText").text);
	}

	[Fact]
	public void AchievementsAndLeaderboardScreens_AreAskedFor()
	{
		ToMenu();
		Do("click AchievementsButton", "click LeaderboardButton");
		Assert.True(Logged("Social.ShowAchievementsUI"));
		Assert.True(Logged("Social.ShowLeaderboardUI"));
	}

	[Fact]
	public void LevelsList_UnlocksBySavedProgress()
	{
		PlayerPrefs.SetInt("OpenedLevels", 1);
		Restart();
		Do("wait 1");
		// OpenedLevels 1 unlocks the first two normal levels but only the first H level.
		Assert.Equal(new[] { true, true, false }, new[] { "Level1", "Level2", "Level3" }.Select(n => Find<Button>(n).interactable));
		Assert.Equal(new[] { true, false }, new[] { "HLevel1", "HLevel2" }.Select(n => Find<Button>(n).interactable));
	}
}
