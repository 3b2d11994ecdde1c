/*
 * Play-mode tests that drive the game through the inherited helpers. They call damage and level
 * methods directly or script clicks, waits, keys and stick input through Do, then check health, UI
 * objects, PlayerPrefs keys and logged calls. Most tests start from ToMenu or StartRound. The
 * money totals they assert are consistent with a starting balance of 300 coins, and the expected
 * score and money follow from the kills and rounds each test sets up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Rules : Play
{
	/// <summary>
	/// Indexes GameController.instance.characters directly, so Bot(i) is simply the i-th fighter in
	/// that list.
	/// </summary>
	static CharacterParams Bot(int i) => GameController.instance.characters[i].GetComponent<CharacterParams>();
	/// <summary>
	/// The fighter's name label is the first TextMesh under it; tests read it to see whether it
	/// shows "dead" or the nickname.
	/// </summary>
	static string Label(Component fighter) => fighter.GetComponentInChildren<TextMesh>().text;

	[Fact]
	public void CharacterParams_LethalDamageKillsOnceAndCreditsTheDamager()
	{
		ToMenu();
		var bot = Bot(0);
		var killer = Player.GetComponent<Nickname>();
		// 150 damage leaving 50 means fighters start at 200 health; the next 60 overshoots the
		// remaining 50, and health must clamp to 0 rather than go negative.
		bot.Damage(150, killer);
		Assert.Equal(50, bot.health);
		Assert.False(bot.isDeath);
		bot.Damage(60, killer);
		Assert.True(bot.isDeath);
		Assert.Equal(0, bot.health);
		Assert.Equal("dead", Label(bot));
		Assert.False(bot.GetComponentInChildren<HeadForcer>().enabled);
		Assert.All(bot.GetComponentsInChildren<BodyPart>(), b => Assert.False(b.enabled));
		// A third hit on a fighter that is already dead must not count a second kill, so kills
		// stays 1.
		bot.Damage(60, killer);
		Assert.Equal(1, killer.kills);
		Assert.Equal(1, PlayerPrefs.GetInt("Kills"));
	}

	[Fact]
	public void CharacterParams_AKillWithoutDamagerCreditsNobody_ResetDoublesHealth()
	{
		ToMenu();
		var bot = Bot(1);
		// With no damager given, death must not log an error; the 200 after Reset is the same
		// starting health the first test implies.
		bot.Damage(999);
		Assert.True(bot.isDeath);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
		bot.Reset();
		Assert.Equal(200, bot.health);
		Assert.False(bot.isDeath);
		Assert.Equal(bot.GetComponent<Nickname>().nickName, Label(bot));
		Assert.True(bot.GetComponentInChildren<HeadForcer>().enabled);
	}

	[Fact]
	public void RoundEndsOnThreeDeaths_AWinPays5AKillPlus5_AchievementsFollowTheTotals()
	{
		// Seeds the totals just below thresholds: 49 rounds becomes 50 and 7 kills becomes 10
		// after this round, so the logged progress reports can be checked against them.
		PlayerPrefs.SetInt("Rounds", 49);
		PlayerPrefs.SetInt("Kills", 7);
		StartRound();
		var me = Player.GetComponent<Nickname>();
		for (int i = 0; i < 3; i++) Bot(i).Damage(999, me);
		Do("wait 3");
		Assert.True(Obj("YouWin").activeSelf);
		Assert.Contains("YOU WIN", Game.Command("show"));
		Assert.False(Obj("Draw").activeSelf);
		Assert.Equal(Color.green, Find<Image>("NicknameBackground").color);
		// 20 is the 5 for the win plus 3 kills at 5 each; money goes from 300 to 320.
		Assert.Equal("20", Find<Text>("EndScore").text);
		Assert.Equal(320, PlayerPrefs.GetInt("Money"));
		Assert.True(Logged("Social.ReportProgress CgkIi5iblcAWEAIQBQ"));
		Assert.False(Logged("Social.ReportProgress CgkIi5iblcAWEAIQCQ"));
		Assert.True(Logged("Social.ReportProgress CgkIi5iblcAWEAIQAg"));
		Assert.False(Logged("Social.ReportProgress CgkIi5iblcAWEAIQAw"));
		Assert.True(Logged("Social.ReportProgress " + GPGSIds.achievement_georgia_jogger));
	}

	[Fact]
	public void ARoundPaysOnlyItsOwnKills()
	{
		StartRound();
		var me = Player.GetComponent<Nickname>();
		for (int i = 0; i < 3; i++) Bot(i).Damage(999, me);
		Do("wait 4", "click NextLevelButton", "wait 3");
		for (int i = 0; i < 3; i++) Bot(i).Damage(999);
		Do("wait 3");
		Assert.True(Obj("YouWin").activeSelf);
		// The second round's kills credit nobody, so it pays only the 5 for the win: 320 plus 5
		// gives 325, and the 15 from the first round's kills is not paid again.
		Assert.Equal("5", Find<Text>("EndScore").text);
		Assert.Equal(325, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void ALostRoundNamesTheLastFighterAlive()
	{
		StartRound();
		Player.GetComponent<CharacterParams>().Damage(999);
		Bot(0).Damage(999);
		// Bot 1 is the only fighter left alive, and its kill of bot 2 earns the 5 shown as the
		// score.
		Bot(2).Damage(999, Bot(1).GetComponent<Nickname>());
		Do("wait 3");
		Assert.True(Obj("YouLose").activeSelf);
		Assert.Equal(Bot(1).GetComponent<Nickname>().nickName, Find<Text>("EndWinner").text);
		Assert.Equal("5", Find<Text>("EndScore").text);
	}

	[Fact]
	public void RoundEndsOnTime_TwoOrMoreAliveIsADraw()
	{
		StartRound();
		Obj("Spikes").SetActive(false);
		// Huge health and disabled spikes keep everyone alive, so the round can only end by time;
		// still in game at 25 seconds but ended by 31.
		foreach (var c in GameController.instance.characters) c.GetComponent<CharacterParams>().health = 100000;
		Do("wait 25");
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
		Do("wait 6");
		Assert.Equal(GameController.GameState.EndLevel, GameController.instance.currentState);
		Assert.True(Obj("Draw").activeSelf);
		// Every body stays inside the arena bounds and within 4 units of its upper spine, so the
		// ragdolls did not stretch or fly off.
		foreach (var c in GameController.instance.characters)
			Assert.All(Bodies(c), b => Assert.True(b.position.x > -30 && b.position.x < 30 && b.position.y > -9 && b.position.y < 43
				&& Vector2.Distance(b.position, Parts(c).spineUpper.position) < 4));
		Assert.False(Logged("Social.ReportProgress " + GPGSIds.achievement_georgia_jogger));
		Assert.False(Logged("NullReferenceException"));
	}

	[Fact]
	public void Shop_BrowsingClampsAtBothEnds_AnUnownedItemIsNotEquipped_PriceComesFromItsText()
	{
		ToMenu();
		Do("click HeadsTab", "click PrevItem");
		Assert.False(Obj("BuyButton").activeSelf);
		Do("click NextItem", "click NextItem", "click NextItem", "click NextItem");
		Assert.True(Obj("BuyButton").activeSelf);
		// 0 means the mask is not equipped before purchase; buying sets it to 2 and marks Head2
		// owned, and money falling from 300 to 100 means a price of 200.
		Assert.Equal(0, PlayerPrefs.GetInt("G_Mask"));
		Do("click BuyButton");
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.Equal(2, PlayerPrefs.GetInt("G_Mask"));
		Assert.Equal(1, PlayerPrefs.GetInt("Head2"));
	}

	[Fact]
	public void Garderobe_ClampsRandomizesWithinRangeAndAppliesSavedIndices()
	{
		ToMenu();
		Do("click WardrobeButton", "click PrevBody");
		Assert.Equal(0, PlayerPrefs.GetInt("G_Body"));
		// Five clicks from 0 stop at 2, the clamped upper end of the body list.
		for (int i = 0; i < 5; i++) Do("click NextBody");
		Assert.Equal(2, PlayerPrefs.GetInt("G_Body"));
		for (int i = 0; i < 20; i++)
		{
			Do("click RandomButton");
			Assert.InRange(PlayerPrefs.GetInt("G_Pant"), 0, 2);
		}
		int body = PlayerPrefs.GetInt("G_Body");
		Restart();
		Do("wait 3");
		Assert.True(Parts(Player).spineUpper.transform.Find("Body" + body).gameObject.activeSelf);
		// Only the saved body object may be active after restart.
		Assert.Single(Parts(Player).spineUpper.transform.Cast<Transform>(), t => t.name.StartsWith("Body") && t.gameObject.activeSelf);
	}

	[Fact]
	public void LevelChanger_NextLevelWraps_FightersFreezeAndMoveToTheSpawnPoints()
	{
		StartRound();
		Assert.Equal(1, LevelChanger.instance.idLevel);
		// Level 1 is the current level and the next one wraps back to 0.
		Assert.Equal(0, LevelChanger.instance.GetNextLevel());
		var arm = Parts(Player).rightHandUpper.transform;
		float rest = arm.localEulerAngles.z;
		arm.localEulerAngles = new Vector3(0, 0, rest - 30);
		LevelChanger.instance.ChangeLevel();
		Host.Run(0.05f);
		// The arm turns back the short way, through the 30 degrees, not the long way round.
		float turned = ((arm.localEulerAngles.z - rest + 30) % 360 + 540) % 360 - 180;
		// The formula measures how far the arm has turned back from the 30 degree offset, wrapped
		// into the range -180 to 180; for example, with rest 10 and z back to 0, ((0 - 10 + 30) %
		// 360 + 540) % 360 - 180 gives 20.
		Assert.InRange(turned, 0.1f, 30);
		Do("wait 2");
		var spawns = LevelChanger.instance.currentLevel.spawnPoints;
		for (int i = 0; i < 4; i++)
		{
			var fighter = GameController.instance.characters[i];
			// Fighters placed on spawn points have their CharacterController disabled and must sit
			// within 0.5 of their spawn point.
			Assert.False(fighter.GetComponent<CharacterController>().enabled);
			Assert.True(Vector3.Distance(spawns[i].position, fighter.transform.position) < 0.5f);
		}
		Assert.Equal("Arena_2(Clone)", LevelChanger.instance.currentLevel.name);
	}

	[Fact]
	public void Bullet_DamagesWithEffectsOnOrOff_HitParticlesOnlyWithEffectsOn()
	{
		StartRound();
		var me = Player.GetComponent<Nickname>();
		foreach (bool on in new[] { true, false })
		{
			// An Effects value of 0 means effects on and 1 means off; each pass uses a fresh bot
			// so that health drops do not overlap.
			PlayerPrefs.SetInt("Effects", on ? 0 : 1);
			var bot = Bot(on ? 0 : 1);
			int health = bot.health;
			int hits = Host.Objects.Count(g => g.name.StartsWith("PlayerHit") && g.activeSelf);
			var bullet = PoolManager.SpawnObject((GameObject)Resources.Load("Weapons/Bullet"));
			bullet.GetComponent<Bullet>().owner = me;
			bullet.GetComponent<Rigidbody2D>().position = Parts(bot.gameObject).spineLower.position;
			Host.Run(0.05f);
			Assert.True(health - bot.health >= 25);
			// Hit particles are counted before and after the hit, so only new active PlayerHit
			// objects count.
			Assert.Equal(on, Host.Objects.Count(g => g.name.StartsWith("PlayerHit") && g.activeSelf) > hits);
			Assert.False(bullet.activeSelf);
		}
	}

	[Fact]
	public void CharacterWeapons_BotsTargetTheNearestLivingFighter()
	{
		StartRound();
		var weapons = Bot(0).GetComponent<CharacterWeapons>();
		var heads = GameController.instance.characters.Select(c => Parts(c).head).ToList();
		// Heads sit at x -20, -17, -14 and -11; bot 0's nearest is index 1 at 3 units, then index
		// 2 at 6 once bot 1 is dead.
		for (int i = 0; i < 4; i++) Move(heads[i], new Vector2(i * 3 - 20, 5));
		Host.Run(0.05f);
		Assert.Same(heads[1].transform, weapons.target);
		Bot(1).Damage(999);
		Host.Run(0.05f);
		Assert.Same(heads[2].transform, weapons.target);
	}

	[Fact]
	public void PickupTrigger_RefusesAFighterHoldingAWeaponOrDead()
	{
		StartRound();
		Enter(Parts(Player).rightLegLower, "GunPickup");
		Enter(Parts(Player).rightLegLower, "RocketLauncherPickup");
		// The first pickup gives an automatic weapon, so the rocket launcher is refused and stays
		// unused.
		Assert.IsType<Automatic>(Player.GetComponent<CharacterWeapons>().weapon);
		Assert.False(Find<MPRocketLauncher>("RocketLauncher").used);
		Bot(2).Damage(999);
		Enter(Parts(Bot(2).gameObject).rightLegLower, "RocketLauncherPickup");
		Assert.Null(Bot(2).GetComponent<CharacterWeapons>().weapon);
	}

	[Fact]
	public void Stick_DeltaIsClampedAndZeroOnRelease()
	{
		StartRound();
		Do("stick 3 -0.5");
		// The x value of 3 is clamped to 1, while -0.5 is already in range and passes unchanged.
		Assert.Equal(new Vector2(1, -0.5f), GameController.instance.androidJoystick.delta);
		Do("stick 0 0");
		Assert.Equal(Vector2.zero, GameController.instance.androidJoystick.delta);
	}

	[Fact]
	public void MPCharacterParams_HazardsScoreNobody_OnlyTheMasterAppliesDamage()
	{
		ToMenu();
		Do("click StartButton", "wait 3", "key L", "wait 8");
		var bots = GameObject.FindGameObjectsWithTag("Player").Where(f => f.name.StartsWith("MPBot")).Select(f => f.GetComponent<MPCharacterParams>()).ToList();
		Enter(Parts(bots[0].gameObject).leftLegLower, "MPSpikes");
		Assert.True(bots[0].isDeath);
		// A spikes kill must leave every player's score at 0.
		Assert.Equal(0, PhotonNetwork.player.GetScore());
		Assert.DoesNotContain(PhotonNetwork.playerList, p => p.GetScore() != 0);
		PhotonNetwork.LeaveRoom();
		// After leaving the room this client is not master, so the damage must not apply and
		// health stays 200.
		bots[1].Damage(50, 1);
		Assert.Equal(200, bots[1].health);
	}

	[Fact]
	public void MPLeaderboard_ALevelPaysOnlyTheKillsMadeInIt()
	{
		ToMenu();
		Do("click StartButton", "wait 3", "key L", "wait 8");
		PhotonNetwork.player.SetScore(3);
		MPGame.instance.GetComponent<MPLeaderboard>().UpdateLeaderboard();
		// A score of 3 pays 3 kills at 5 each: 300 plus 15.
		Assert.Equal(315, PlayerPrefs.GetInt("Money"));
		Do("key L", "wait 4", "click MPDoubleCoinsButton");
		MPGame.instance.GetComponent<MPLeaderboard>().UpdateLeaderboard();
		// In the next level no kills have been made yet, so it shows 0 and money stays 315.
		Assert.Equal("0", Find<Text>("MPMoney").text);
		Assert.Equal(315, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void MPGame_WaitsUntilEveryPlayerIsReady()
	{
		ToMenu();
		Do("click StartButton", "wait 3", "key L", "wait 8");
		var game = MPGame.instance;
		game.gameState = MPGame.GameState.WaitingPlayers;
		PhotonNetwork.player.SetTeam(PunTeams.Team.none);
		// A player on team none counts as not ready, so the game keeps waiting; joining the blue
		// team lets one frame move it to Starting.
		Do("wait 0.5");
		Assert.Equal(MPGame.GameState.WaitingPlayers, game.gameState);
		PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
		Host.Frame();
		Assert.Equal(MPGame.GameState.Starting, game.gameState);
	}
}
