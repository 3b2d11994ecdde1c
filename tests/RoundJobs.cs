using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundJobs : Play
{
	[Fact]
	public void SinglePlayerRound_StartsFromTheZone_EndsWithThePanelAndPays()
	{
		ToMenu();
		Enter(Parts(Player).head, "StartZone");
		Assert.Equal(GameController.GameState.LevelChanging, GameController.instance.currentState);
		Do("wait 1.2");
		Assert.Equal("3", Find<Text>("TimerText").text);
		Do("wait 1.5");
		Assert.Equal("GO", Find<Text>("TimerText").text);
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
		Assert.Equal("Arena_1(Clone)", LevelChanger.instance.currentLevel.name);
		Do("wait 10");
		Assert.StartsWith("0:1", Find<Text>("GameTimer").text);
		Do("wait 25");
		Assert.Equal(GameController.GameState.EndLevel, GameController.instance.currentState);
		Assert.True(Obj("GameEndUI").activeSelf);
		var winner = GameController.instance.lastAlived.GetComponent<Nickname>();
		Assert.Equal(winner.nickName, Find<Text>("EndWinner").text);
		Assert.Equal((winner.kills * 5 + 5).ToString(), Find<Text>("EndScore").text);
		Assert.Equal(300 + winner.kills * 5 + 5, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rounds"));
		Assert.True(Logged("Social.ReportProgress CgkIi5iblcAWEAIQAQ"));
		Assert.True(Logged("Social.ReportScore CgkIi5iblcAWEAIQCg"));
		Assert.Equal("PauseButton is not interactable", Game.Command("click PauseButton"));
		Do("click NextLevelButton", "wait 3");
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
		Assert.Equal("Arena_2(Clone)", LevelChanger.instance.currentLevel.name);
		Do("wait 1", "click PauseButton", "click PauseMenuButton", "wait 4");
		Assert.Equal(GameController.GameState.Starting, GameController.instance.currentState);
		Assert.Equal("MenuLevel(Clone)", LevelChanger.instance.currentLevel.name);
		Assert.Equal("1", Find<Text>("RoundsText").text);
		Assert.Equal(PlayerPrefs.GetInt("Money").ToString(), Find<Text>("MoneyText").text);
	}

	[Fact]
	public void FighterControl_StickJumpAndChargedPush()
	{
		StartRound();
		Do("wait 1", "stick 1 0", "wait 0.5");
		Assert.True(Parts(Player).head.velocity.x > 0);
		Assert.True(Player.GetComponent<CharacterController>().inMove);
		Do("stick 0 0");
		var head = Parts(Player).head;
		Player.GetComponent<CharacterController>().allowJump = true;
		float before = head.velocity.y;
		Do("key Space");
		Assert.False(Player.GetComponent<CharacterController>().allowJump);
		Assert.True(head.velocity.y > before);
		Player.GetComponent<CharacterController>().allowJump = true;
		Do("wait 0.5", "press JumpButton");
		Assert.False(Player.GetComponent<CharacterController>().allowJump);
		Do("wait 2", "stick 0 1");
		Assert.True(Find<Image>("PushFill").fillAmount >= 1);
		Do("press PushButton");
		Assert.True(Find<Image>("PushFill").fillAmount < 0.1f);
		Assert.True(Parts(Player).spineUpper.velocity.y > 100);
	}

	[Fact]
	public void Combat_HazardsGunsRocketsCratesDeathAndKills()
	{
		StartRound();
		var bot = GameController.instance.characters[0];
		Enter(Parts(bot).leftLegLower, "Saw");
		Assert.InRange(bot.GetComponent<CharacterParams>().health, 1, 199);
		Assert.True(Parts(bot).leftLegLower.velocity.y > 0);
		Enter(Parts(Player).rightHandLower, "GunPickup");
		var gun = Find<Automatic>("Gun");
		Assert.Same(gun, Player.GetComponent<CharacterWeapons>().weapon);
		var flying = Host.Objects.Where(g => g.name.StartsWith("Bullet") && g.activeInHierarchy).ToList();
		gun.Shoot();
		var bullet = Host.Objects.Single(g => g.name.StartsWith("Bullet") && g.activeInHierarchy && !flying.Contains(g)).GetComponent<Bullet>();
		Assert.Same(Player.GetComponent<Nickname>(), bullet.owner);
		Enter(Parts(bot).leftLegLower, "Spikes");
		Assert.True(bot.GetComponent<CharacterParams>().isDeath);
		Assert.Equal("dead", bot.GetComponentInChildren<TextMesh>().text);
		Assert.False(bot.GetComponent<CharacterController>().enabled);
		var killer = GameController.instance.characters[1].GetComponent<Nickname>();
		Player.GetComponent<CharacterParams>().Damage(500, killer);
		Assert.Null(Player.GetComponent<CharacterWeapons>().weapon);
		Assert.False(gun.used);
		Assert.Equal(1, killer.kills);
	}

	[Fact]
	public void RocketLauncher_ItsRocketBreaksCratesAndCreditsTheShooter()
	{
		StartRound();
		var launcher = Find<MPRocketLauncher>("RocketLauncher");
		Enter(Parts(Player).rightHandLower, "RocketLauncherPickup");
		var crate = Obj("Crate");
		var bot = GameController.instance.characters[2];
		bot.GetComponent<CharacterParams>().health = 5;
		Parts(bot).head.position = crate.transform.position + Vector3.right * 2;
		launcher.Shoot();
		var rocket = Host.Objects.Last(g => g.name.StartsWith("Rocket") && g.activeInHierarchy);
		rocket.GetComponent<Rigidbody2D>().position = crate.transform.position;
		Host.Run(0.05f);
		Assert.True(crate == null);
		Assert.Contains(Host.Objects, g => g.name.Contains("piece"));
		Assert.True(bot.GetComponent<CharacterParams>().isDeath);
		Assert.True(Player.GetComponent<Nickname>().kills >= 1);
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
		Assert.Equal(time, GameController.instance.gameTime);
		Do("key Escape");
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
		Assert.Equal(1, Time.timeScale);
		Do("click PauseButton", "click ResumeButton");
		Assert.False(Obj("PausePanel").activeSelf);
		Do("click PauseButton", "click PauseMenuButton", "wait 4");
		Assert.Equal(GameController.GameState.Starting, GameController.instance.currentState);
		Assert.Equal(1, Find<CanvasGroup>("MainMenuUI").alpha);
	}

	[Fact]
	public void DoubleCoins_ARewardedVideoDoublesTheRoundsCoins()
	{
		StartRound();
		GameController.instance.EndLevel();
		Do("wait 4");
		Assert.Equal("5", Find<Text>("EndScore").text);
		Do("click DoubleCoinsButton");
		Assert.Equal("10", Find<Text>("EndScore").text);
		Assert.Equal(310, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void Screenshots_GKeyAndSaveToFileWritePngs()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Application.ScreenshotFolder = folder;
		Do("wait 1", "key G");
		var shot = Directory.GetFiles(folder, "Test*.png").Single();
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));
		string file = Path.Combine(folder, "shot.png");
		Texture2D texture = ScreenShoot.SaveScreenshotToFile(file);
		Assert.Equal(1280, texture.width);
		Assert.True(new FileInfo(file).Length > 8);
		Directory.Delete(folder, true);
	}
}
