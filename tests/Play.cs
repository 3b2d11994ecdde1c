using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh (the engine is static) with its own prefs file.</summary>
public abstract class Play : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	protected Play()
	{
		Host.Echo = false;
		Game.Start(prefs);
	}

	public void Dispose() => File.Delete(prefs);

	/// <summary>Runs typed commands; fails on any answer (an unknown name, a button not interactable).</summary>
	protected static void Do(params string[] commands)
	{
		foreach (var c in commands) Assert.Equal(string.Empty, Game.Command(c));
	}

	/// <summary>Past the first start: the nickname confirmed, the menu shown, the player landed.</summary>
	protected static void ToMenu() => Do("wait 1", "click ConfirmNicknameButton", "wait 5");

	/// <summary>Holds the stick at x until the condition holds (at most ten seconds), then lets go.</summary>
	protected static void Walk(int x, Func<bool> until)
	{
		Do($"stick {x} 0");
		for (int i = 0; i < 600 && !until(); i++) Host.Frame();
		Do("stick 0 0");
		Assert.True(until());
	}

	protected static GameObject Obj(string name) => Host.Objects.First(g => g.name == name);
	protected static T Find<T>(string name) => Obj(name).GetComponent<T>();
	protected static bool Logged(string text) => Host.Log.Any(l => l.Contains(text));
	protected static GameObject Player => GameController.instance.player;
	protected static CharacterParts Parts(GameObject fighter) => fighter.GetComponent<CharacterParts>();
	/// <summary>A fighter's eleven parts.</summary>
	protected static Rigidbody2D[] Bodies(GameObject fighter) => Parts(fighter).transforms.Select(t => t.GetComponent<Rigidbody2D>()).ToArray();

	/// <summary>Moves a whole fighter so that one of its parts stands at a point.</summary>
	protected static void Move(Rigidbody2D part, Vector2 to)
	{
		Vector3 shift = to - part.position;
		foreach (var t in part.transform.root.GetComponent<CharacterParts>().transforms) t.position += shift;
	}

	/// <summary>Puts a fighter where one of its parts is in a zone, as walking or falling into it would, and runs a frame.</summary>
	protected static void Enter(Rigidbody2D part, string zone)
	{
		Move(part, Obj(zone).transform.position);
		Host.Run(0.05f);
	}

	/// <summary>A single-player round started through the start zone, past the 3-2-1-GO.</summary>
	protected static void StartRound()
	{
		ToMenu();
		Enter(Parts(Player).rightLegLower, "StartZone");
		Do("wait 3");
	}

	protected void Restart() => Game.Start(prefs);
}
