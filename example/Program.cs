// The start: does the host's part that Unity would (builds the scenes and prefabs in code, runs frames),
// starts at "Preloader" and plays typed commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
	/// <summary>A fresh engine with the game's scenes and prefabs, started at the Preloader.</summary>
	public static void Start(string prefsFile)
	{
		// Prefabs go before Scenes: the scene builders read Prefabs.Player, MenuLevel, Arenas and
		// the rest.
		Host.Reset(prefsFile);
		Prefabs.Register();
		Scenes.Register();
		Host.LoadScene("Preloader");
		Host.Frame();
	}

	/// <summary>
	/// The first active object with exactly this name; inactive ones with the same name are
	/// skipped; null when none.
	/// </summary>
	static GameObject Named(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	/// <summary>Runs one typed command; returns what it has to say (empty when nothing).</summary>
	public static string Command(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return string.Empty;
		// The remainder keeps inner spacing: "click  Start Button" gives rest "Start Button".
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : string.Empty;
		switch (words[0])
		{
			case "click":
			{
				var button = Named(rest)?.GetComponent<Button>();
				if (button == null) return "no button " + rest + " in " + Host.ActiveScene;
				// A button that refuses the press runs no frame.
				if (!button.Press()) return rest + " is not interactable";
				Host.Frame();
				return string.Empty;
			}
			case "press":
			{
				var target = Named(rest);
				var down = target?.GetComponents<IPointerDownHandler>();
				if (down == null || down.Length == 0) return "nothing to press named " + rest + " in " + Host.ActiveScene;
				// Down then up at the object's position, a tap, then one frame.
				var data = new PointerEventData { position = target.transform.position };
				foreach (var h in down) h.OnPointerDown(data);
				foreach (var h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
				Host.Frame();
				return string.Empty;
			}
			case "stick":
			{
				var stick = Host.Objects.Select(g => g.GetComponent<Stick>()).FirstOrDefault(s => s != null && s.gameObject.activeInHierarchy);
				if (stick == null) return "no joystick in " + Host.ActiveScene;
				if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
					|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return "usage: stick X Y";
				// X and Y are in stick radii: "stick 1 0" presses 100 units right of the stick
				// centre, and "stick 0 0" lets go. No frame runs, so the stick stays held into the
				// next wait. Invariant culture, so "0.5" parses everywhere.
				var data = new PointerEventData { position = (Vector2)stick.transform.position + new Vector2(x, y) * Scenes.StickRadius };
				if (x == 0 && y == 0) stick.OnPointerUp(data); else stick.OnPointerDown(data);
				return string.Empty;
			}
			case "key":
			{
				if (!Enum.TryParse(rest, true, out KeyCode key) || key == KeyCode.None) return "unknown key " + rest;
				Host.PressKey(key);
				Host.Frame();
				return string.Empty;
			}
			case "type":
			{
				if (words.Length < 2) return "usage: type NAME TEXT";
				var field = Named(words[1])?.GetComponent<InputField>();
				if (field == null) return "no input field " + words[1] + " in " + Host.ActiveScene;
				// "type NicknameField Bob Smith" sets "Bob Smith"; a name with no text sets an
				// empty string. onEndEdit then fires as if editing had ended.
				string text = rest.Substring(words[1].Length).Trim();
				field.text = text;
				field.onEndEdit.Invoke(text);
				return string.Empty;
			}
			case "toggle":
			{
				var toggle = Named(rest)?.GetComponent<Toggle>();
				if (toggle == null) return "no toggle " + rest + " in " + Host.ActiveScene;
				toggle.isOn = !toggle.isOn;
				return string.Empty;
			}
			case "wait":
			{
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0) return "usage: wait SECONDS";
				Host.Run(seconds);
				return string.Empty;
			}
			case "show":
				return Show();
			default:
				return "unknown command " + words[0] + " (click, press, stick, key, type, toggle, wait, show, quit)";
		}
	}

	/// <summary>Under a CanvasGroup at alpha 0, as FadeGroup.Fade leaves a panel: not on screen.</summary>
	static bool Faded(Transform t) => t != null && (t.GetComponent<CanvasGroup>()?.alpha == 0 || Faded(t.parent));

	/// <summary>The screen as text: scene, texts and labels on screen, OnGUI labels, camera, saved coins.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine("scene: " + Host.ActiveScene);
		foreach (var go in Host.Objects.Where(g => g.activeInHierarchy && !Faded(g.transform)))
		{
			var text = go.GetComponent<Text>();
			if (text != null && text.enabled && text.text.Length > 0) sb.AppendLine(go.name + ": " + text.text.Replace("\n", " "));
			var field = go.GetComponent<InputField>();
			if (field != null) sb.AppendLine(go.name + " (input): " + field.text);
			var mesh = go.GetComponent<TextMesh>();
			// TextMesh labels are listed by their parent's name, so a fighter's label shows as
			// "Bot1 label: ...".
			if (mesh != null && mesh.text.Length > 0) sb.AppendLine(go.transform.parent?.name + " label: " + mesh.text);
		}
		foreach (var label in GUILayout.labels) sb.AppendLine("gui: " + label);
		if (UnityEngine.Camera.main != null) sb.AppendLine("camera: " + UnityEngine.Camera.main.transform.position);
		// A missing Money key reads as 0.
		sb.Append("coins: " + PlayerPrefs.GetInt("Money"));
		return sb.ToString();
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		// --prefs FILE is honoured only as the first two arguments.
		string prefs = args.Length > 1 && args[0] == "--prefs" ? args[1] : "stickman.prefs";
		Game.Start(prefs);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// quit is checked before the echo, so it is not echoed. The loop also ends at end of
			// input or when the game asks to quit.
			if (line.Trim() == "quit") break;
			Console.WriteLine("> " + line);
			string answer = Game.Command(line);
			if (answer.Length > 0) Console.WriteLine(answer);
		}
		return 0;
	}
}
