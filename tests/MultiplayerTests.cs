/*
 * Exercises the multiplayer path from the menu's start button: quick match in the lobby, named
 * rooms, a full match with bots, quitting by Escape and the connection overlay. ToLobby is the
 * shared entry and asserts the lobby scene. Each test then drives time with waits, frames and
 * Host.Run while reading PhotonNetwork and MPGame state. The match test runs its steps in order in
 * one room, so the kills, score and money it checks are counted up from values read earlier in it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests : Play
{
	/// <summary>
	/// Gets past the first start, presses start and waits until quick match has put the player in
	/// the lobby scene.
	/// </summary>
	static void ToLobby()
	{
		ToMenu();
		Do("click StartButton", "wait 3");
		Assert.Equal("MPLobby", Host.ActiveScene);
	}

	[Fact]
	public void QuickMatch_CreatesARoomCountsDownAndFallsBackToSinglePlayerWhenAlone()
	{
		ToLobby();
		Assert.True(PhotonNetwork.inRoom);
		Assert.StartsWith("Room", PhotonNetwork.room.Name);
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal("stickman3", PhotonNetwork.room.CustomProperties["game"]);
		Assert.StartsWith("WAITING PLAYERS \n1", Find<Text>("WaitingPlayers").text);
		Assert.False(Logged("is inactive"));
		// Space jumps on any frame, also on the one in six that runs no physics step: each try
		// (31 frames) lands one frame later in that cycle. Each try starts as if just landed.
		var controller = GameObject.FindGameObjectWithTag("Player").GetComponent<MPCharacterController>();
		for (int frame = 0; frame < 6; frame++)
		{
			Host.Frame();
			controller.allowJump = true;
			Do("key Space", "wait 0.03");
			Assert.False(controller.allowJump);
			Do("wait 0.45");
		}
		// With nobody else joining within 16 s, the game leaves the room, returns to the menu and
		// clears the auto-start flag, and three seconds later a single-player round is in play.
		Do("wait 16");
		Assert.Equal("MainMenu_2", Host.ActiveScene);
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal(0, PlayerPrefs.GetInt("AutoStartSingle"));
		Do("wait 3");
		Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
	}

	[Fact]
	public void CreateANamedRoom()
	{
		ToMenu();
		Do("click StartButton");
		while (Host.ActiveScene != "MPMenu") Host.Frame();
		Do("type RoomName Arena", "click CreateButton", "wait 1");
		Assert.Equal("Arena", PhotonNetwork.room.Name);
		Assert.Equal("MPLobby", Host.ActiveScene);
	}

	[Fact]
	public void MultiplayerMatch_SpawnsReadiesScoresKillsPaysAndMovesOn()
	{
		ToLobby();
		Do("key L", "wait 3");
		Assert.Equal("MPLevel_1", Host.ActiveScene);
		var fighters = GameObject.FindGameObjectsWithTag("Player");
		Assert.Equal(4, fighters.Length);
		Do("wait 1.5");
		var spawns = MPGame.instance.currentLevel.spawnPoints;
		foreach (var f in fighters)
		{
			var view = f.GetComponent<PhotonView>();
			// Spawn points are numbered from 1: a bot carries its number in its instantiation data
			// and a player uses its owner id, so number 1 stands at index 0.
			int id = f.name.StartsWith("MPBot") ? (int)view.instantiationData[0] : view.ownerId;
			Assert.True(Vector3.Distance(f.transform.position, spawns[id - 1].position) < 1);
		}
		Do("wait 1");
		Assert.Equal(MPGame.GameState.InGame, MPGame.instance.gameState);
		Enter(Parts(MPGame.instance.player).rightLegLower, "MPGunPickup");
		var gun = Find<MPAutomatic>("MPGun");
		Assert.Same(MPGame.instance.player.GetComponent<PhotonView>(), gun.owner);
		var bot = fighters.First(f => f.name.StartsWith("MPBot")).GetComponent<MPCharacterParams>();
		bot.health = 5;
		int kills = PlayerPrefs.GetInt("Kills");
		// A hit of 1 on 5 health does not kill, so no kill is counted yet.
		bot.Damage(1, PhotonNetwork.player.ID);
		Assert.Equal(kills, PlayerPrefs.GetInt("Kills"));
		gun.Shoot();
		var bullet = Host.Objects.Last(g => g.GetComponent<MPBullet>() != null);
		// The bullet flies along the barrel, wherever the gun is.
		Vector3 along = bullet.transform.right, barrel = gun.transform.right;
		// A cross product near zero and a positive dot product mean the two directions are
		// parallel and point the same way.
		Assert.InRange(along.x * barrel.y - along.y * barrel.x, -1e-4f, 1e-4f);
		Assert.True(along.x * barrel.x + along.y * barrel.y > 0);
		// Placing the bullet on the bot's head and running 0.05 s lands the killing hit.
		bullet.GetComponent<Rigidbody2D>().position = Parts(bot.gameObject).head.position;
		Host.Run(0.05f);
		Assert.True(bot.isDeath);
		Assert.Equal(kills + 1, PlayerPrefs.GetInt("Kills"));
		Assert.Equal(1, PhotonNetwork.player.GetScore());
		Assert.Equal(Color.yellow, Find<Text>("LeaderboardText(Clone)").color);
		Assert.Equal("5", Find<Text>("MPMoney").text);
		// The kill pays 5 on top of the 300 start; rebuilding the leaderboard must not pay again,
		// and the double button adds another 5.
		Assert.Equal(305, PlayerPrefs.GetInt("Money"));
		MPGame.instance.GetComponent<MPLeaderboard>().UpdateLeaderboard();
		Assert.Equal(305, PlayerPrefs.GetInt("Money"));
		Do("click MPDoubleCoinsButton");
		Assert.Equal("10", Find<Text>("MPMoney").text);
		Assert.Equal(310, PlayerPrefs.GetInt("Money"));
		// A bullet into the ground breaks no crate standing far above where it hit.
		var crate = Obj("Crate");
		crate.transform.position = new Vector3(0, 20, 0);
		// Turned by -90 degrees about z the bullet points down from y -8, far below the crate
		// lifted to y 20.
		PhotonNetwork.Instantiate("Bullet", new Vector3(0, -8, 0), Quaternion.Euler(0, 0, -90), 0, new object[] { 3000f, PhotonNetwork.player.ID });
		Host.Run(0.1f);
		Assert.True(crate != null);
		// A fighter thrown into another hurts it once; a second throw within the red flash does not.
		var victim = fighters.Last(f => f.name.StartsWith("MPBot")).GetComponent<MPCharacterParams>();
		int before = victim.health, hurt = 0;
		for (int hit = 0; hit < 2; hit++)
		{
			// Each throw puts the player 1.2 to the victim's left and flings every part right at
			// 100; the health after the first throw is kept to compare with the second.
			Move(Parts(MPGame.instance.player).head, Parts(victim.gameObject).head.position + new Vector2(-1.2f, 0));
			foreach (var part in Bodies(MPGame.instance.player)) part.velocity = new Vector2(100, 0);
			Host.Run(0.05f);
			if (hit == 0) hurt = victim.health;
		}
		// The first throw must hurt without killing, and the second must leave health unchanged.
		Assert.InRange(hurt, 1, before - 1);
		Assert.Equal(hurt, victim.health);
		var first = MPGame.instance;
		Do("key L", "wait 4");
		// L again loads the next level, which brings a new MPGame instance and counts one finished
		// round.
		Assert.NotSame(first, MPGame.instance);
		Assert.Equal(1, PlayerPrefs.GetInt("Rounds"));
		PhotonNetwork.Disconnect();
		Do("wait 2");
		Assert.Equal("MainMenu_2", Host.ActiveScene);
		Do("wait 2", "click StartButton", "wait 3", "key L", "wait 3");
		// After a disconnect and a new match the local player is number 1 again and so spawns at
		// the first point.
		Assert.Equal(1, PhotonNetwork.player.ID);
		Assert.True(Vector3.Distance(MPGame.instance.player.transform.position, MPGame.instance.currentLevel.spawnPoints[0].position) < 1);
		// No exception may have been logged anywhere in the whole match.
		Assert.False(Logged("Exception"));
	}

	[Fact]
	public void QuitOnEscape_InTheLobby()
	{
		ToLobby();
		Do("key Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void ConnectionStatusOverlayAndPlayersCount()
	{
		ToMenu();
		Do("click StartButton");
		while (Host.ActiveScene != "MPMenu") Host.Frame();
		Host.Frame();
		Assert.StartsWith("Connecting", GUILayout.labels[0]);
		Assert.StartsWith("Status: ", GUILayout.labels[1]);
		Do("wait 3");
		Assert.Equal("Players: 1", Find<Text>("PlayersCount").text);
	}
}
