/*
 * Plays single-player rounds to check round flow, fighter control, combat, pickups, pause, the
 * coin doubling video and screenshots. StartRound from the shared Play helpers puts the player in
 * the start zone and waits out the countdown, so most tests begin with the round running. Each
 * assertion reads state right after the waits or Host.Run calls before it. Fighters are moved by
 * shifting all their parts, and pickups and hazards fire when a part is put in the named zone.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Play
{
	[Fact]
	public void SinglePlayerRound_StartsFromTheZone_EndsWithThePanelAndPays()
	{
		ToMenu();
		// Walking right until the level starts changing leaves every part of the player between x
		// 18 and 24.
		Walk(1, () => GameController.instance.currentState == GameController.GameState.LevelChanging);
		Assert.All(Bodies(Player), b => Assert.InRange(b.position.x, 18, 24));
		Do("wait 1.2");
		// The countdown shows 3 after 1.2 s and GO 1.5 s later, by which time the round is in
		// play.
		Assert.Equal("3", Find<Text>("TimerText").text);
		Do("wait 1.5");
		Assert.Equal("GO", Find<Text>("TimerText").text);
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
		Assert.Equal("Arena_1(Clone)", LevelChanger.instance.currentLevel.name);
		Do("wait 10");
		// About ten seconds into the round the clock reads 0:1 followed by the seconds digit.
		Assert.StartsWith("0:1", Find<Text>("GameTimer").text);
		Do("wait 25");
		// 35 s after GO the round has ended on its own.
		Assert.Equal(GameController.GameState.EndLevel, GameController.instance.currentState);
		Assert.True(Obj("GameEndUI").activeSelf);
		var winner = GameController.instance.lastAlived.GetComponent<Nickname>();
		Assert.Equal(winner.nickName, Find<Text>("EndWinner").text);
		int kills = Player.GetComponent<Nickname>().kills;
		// Pay is 5 per kill plus 5 for the round: with 2 kills the panel shows 15 and money goes
		// from 300 to 315.
		Assert.Equal((kills * 5 + 5).ToString(), Find<Text>("EndScore").text);
		Assert.Equal(300 + kills * 5 + 5, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rounds"));
		Assert.True(Logged("Social.ReportProgress CgkIi5iblcAWEAIQAQ"));
		Assert.True(Logged("Social.ReportScore CgkIi5iblcAWEAIQCg"));
		// At the end panel the pause button refuses the click with this answer.
		Assert.Equal("PauseButton is not interactable", Game.Command("click PauseButton"));
		Do("click NextLevelButton", "wait 3");
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
		Assert.Equal("Arena_2(Clone)", LevelChanger.instance.currentLevel.name);
		Do("wait 1", "click PauseButton", "click PauseMenuButton", "wait 4");
		Assert.Equal(GameController.GameState.Starting, GameController.instance.currentState);
		Assert.Equal("MenuLevel(Clone)", LevelChanger.instance.currentLevel.name);
		// One round has been played, and the menu shows the saved coins.
		Assert.Equal("1", Find<Text>("RoundsText").text);
		Assert.Equal(PlayerPrefs.GetInt("Money").ToString(), Find<Text>("MoneyText").text);
	}

	[Fact]
	public void FighterControl_StickJumpAndChargedPush()
	{
		StartRound();
		Do("wait 1");
		var start = Bodies(Player).Select(b => b.position).ToArray();
		Do("stick 1 0", "wait 1.5");
		Assert.True(Player.GetComponent<CharacterController>().inMove);
		// Every part must move right by 2 to 8 over 1.5 s of holding the stick.
		Assert.All(Bodies(Player).Select((b, i) => b.position.x - start[i].x), moved => Assert.InRange(moved, 2, 8));
		Do("stick 0 0", "wait 1.2");
		// 1.2 s after letting go, all parts must have almost stopped sideways.
		Assert.All(Bodies(Player), b => Assert.InRange(b.velocity.x, -0.1f, 0.1f));
		foreach (var jump in new[] { "key Space", "press JumpButton" })
		{
			float before = Bodies(Player).Min(b => b.position.y), peak = before;
			// A key pressed in a frame is read by the next physics step, which the next two frames hold.
			Do(jump, "wait 0.03");
			Assert.False(Player.GetComponent<CharacterController>().allowJump);
			// Peak tracks the lowest part's highest point over the next 60 frames, and the jump
			// must lift it by at least 2.
			for (int i = 0; i < 60; i++, Host.Frame()) peak = Math.Max(peak, Bodies(Player).Min(b => b.position.y));
			Assert.True(peak - before >= 2);
			// The wait lets the fighter land before the next way of jumping is tried.
			Do("wait 1.5");
		}
		// Space jumps on any frame, also on the one in six that runs no physics step: each try
		// (151 frames) lands one frame later in that cycle.
		for (int frame = 0; frame < 6; frame++)
		{
			Host.Frame();
			Assert.True(Player.GetComponent<CharacterController>().allowJump);
			Do("key Space", "wait 0.03");
			Assert.False(Player.GetComponent<CharacterController>().allowJump);
			// Long enough to land, so allowJump is true again at the next try.
			Do("wait 2.45");
		}
		Do("stick 0 1");
		// Holding the stick up charges the push; fillAmount is clamped to 1, so full charge reads
		// exactly 1.
		Assert.True(Find<Image>("PushFill").fillAmount >= 1);
		Do("press PushButton", "wait 0.05");
		// The push spends the charge and throws every part upward faster than 50.
		Assert.True(Find<Image>("PushFill").fillAmount < 0.1f);
		Assert.All(Bodies(Player), b => Assert.True(b.velocity.y > 50, b.velocity.ToString() + " " + b.position));
	}

	[Fact]
	public void Combat_HazardsGunsRocketsCratesDeathAndKills()
	{
		StartRound();
		var bot = GameController.instance.characters[0];
		bot.GetComponent<CharacterParams>().health = 1000;
		Enter(Parts(bot).leftLegLower, "Saw");
		// The saw hurts the 1000-health bot without killing it and throws its leg upward.
		Assert.InRange(bot.GetComponent<CharacterParams>().health, 1, 999);
		Assert.True(Parts(bot).leftLegLower.velocity.y > 0);
		Enter(Parts(Player).rightLegLower, "GunPickup");
		var gun = Find<Automatic>("Gun");
		Assert.Same(gun, Player.GetComponent<CharacterWeapons>().weapon);
		Vector3 held = gun.transform.position - Parts(Player).rightHandUpper.transform.position;
		Do("stick 1 0", "wait 1.5", "stick 0 0");
		Assert.True(gun.transform.position.x > -5);
		// After walking the gun keeps the same offset from the upper right hand, so it moves with
		// the hand.
		Assert.Equal(held, gun.transform.position - Parts(Player).rightHandUpper.transform.position);
		Assert.DoesNotContain(Host.Objects, g => g.GetComponent<Bullet>() != null && g.activeInHierarchy && g.transform.position.y < -9);
		var flying = Host.Objects.Where(g => g.name.StartsWith("Bullet") && g.activeInHierarchy).ToList();
		gun.Shoot();
		// Exactly one active bullet must be new after the shot, and it is credited to the player.
		var bullet = Host.Objects.Single(g => g.name.StartsWith("Bullet") && g.activeInHierarchy && !flying.Contains(g)).GetComponent<Bullet>();
		Assert.Same(Player.GetComponent<Nickname>(), bullet.owner);
		Enter(Parts(bot).leftLegLower, "Spikes");
		Assert.True(bot.GetComponent<CharacterParams>().isDeath);
		Assert.Equal("dead", bot.GetComponentInChildren<TextMesh>().text);
		Assert.False(bot.GetComponent<CharacterController>().enabled);
		var killer = GameController.instance.characters[1].GetComponent<Nickname>();
		// 500 damage from another fighter kills the player, drops the gun unused and credits that
		// fighter with the kill.
		Player.GetComponent<CharacterParams>().Damage(500, killer);
		Assert.Null(Player.GetComponent<CharacterWeapons>().weapon);
		Assert.False(gun.used);
		Assert.Equal(1, killer.kills);
		Enter(Parts(killer.gameObject).rightLegLower, "GunPickup");
		// Right after the drop the gun cannot be taken; after 2.1 s the killer picks it up.
		Assert.False(gun.used);
		Do("wait 2.1");
		Enter(Parts(killer.gameObject).rightLegLower, "GunPickup");
		Assert.Same(gun, killer.GetComponent<CharacterWeapons>().weapon);
	}

	[Fact]
	public void RocketLauncher_ItsRocketBreaksCratesAndCreditsTheShooter()
	{
		StartRound();
		var crate = Obj("Crate");
		var bot = GameController.instance.characters[2];
		bot.GetComponent<CharacterParams>().health = 5;
		// The bot is weakened to 5 and put at (-26, -4), where the rocket that follows the pickup
		// within 0.2 s must reach it.
		Move(Parts(bot).head, new Vector2(-26, -4));
		Enter(Parts(Player).rightLegLower, "RocketLauncherPickup");
		Host.Run(0.2f);
		Assert.True(crate == null);
		Assert.Contains(Host.Objects, g => g.name.Contains("piece"));
		Assert.True(bot.GetComponent<CharacterParams>().isDeath);
		Assert.True(Player.GetComponent<Nickname>().kills >= 1);
		// The rocket hurt its holder, once for all the parts in range, and made it drop the launcher.
		Assert.Equal(190, Player.GetComponent<CharacterParams>().health);
		// Flipped, the launcher fires the other way, and the recoil still pushes against the rocket.
		var launcher = Find<MPRocketLauncher>("RocketLauncher");
		launcher.recoil = 5000;
		launcher.transform.localScale = new Vector3(-1, 1, 1);
		// Waits out the delay before the dropped launcher can be taken again, as with the gun
		// above.
		Do("wait 2.1");
		Enter(Parts(Player).rightLegLower, "RocketLauncherPickup");
		Assert.True(Vector2.Dot(Parts(Player).rightHandUpper.velocity, launcher.transform.right) > 1);
	}

	[Fact]
	public void PauseAndResume_ByKeyAndButton()
	{
		StartRound();
		Do("key Escape");
		Assert.Equal(GameController.GameState.Paused, GameController.instance.currentState);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Obj("PausePanel").activeSelf);
		float time = GameController.instance.gameTime;
		Do("wait 1");
		// While paused, a 1 s wait must not advance the round clock.
		Assert.Equal(time, GameController.instance.gameTime);
		Do("key Escape");
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
		Assert.Equal(1, Time.timeScale);
		Do("click PauseButton", "click ResumeButton");
		Assert.False(Obj("PausePanel").activeSelf);
		Do("click PauseButton", "click PauseMenuButton", "wait 4");
		Assert.Equal(GameController.GameState.Starting, GameController.instance.currentState);
		// Leaving through the pause menu returns to the starting state with the menu fully shown.
		Assert.Equal(1, Find<CanvasGroup>("MainMenuUI").alpha);
	}

	[Fact]
	public void DoubleCoins_ARewardedVideoDoublesTheRoundsCoins()
	{
		StartRound();
		GameController.instance.EndLevel();
		Do("wait 4");
		// Ending at once, with no kills, pays only the 5 for the round.
		Assert.Equal("5", Find<Text>("EndScore").text);
		Do("click DoubleCoinsButton");
		Assert.Equal("10", Find<Text>("EndScore").text);
		// Doubling shows 10 and brings money from 300 to 310.
		Assert.Equal(310, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void Screenshots_GKeyAndSaveToFileWritePngs()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Application.ScreenshotFolder = folder;
		Do("wait 1", "key G");
		// G writes exactly one Test*.png into the screenshot folder set above.
		var shot = Directory.GetFiles(folder, "Test*.png").Single();
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));
		string file = Path.Combine(folder, "shot.png");
		Texture2D texture = ScreenShoot.SaveScreenshotToFile(file);
		// The returned texture is 1280 wide, and the file holds more than its first eight bytes.
		Assert.Equal(1280, texture.width);
		Assert.True(new FileInfo(file).Length > 8);
		Directory.Delete(folder, true);
	}
}
