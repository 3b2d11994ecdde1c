// Stand-in for Unity's static services: Time, Input and KeyCode, Debug, PlayerPrefs (kept in a file),
// Resources and TextAsset, Application, Screen, Social (Google Play Games behind it: it logs what it is
// asked), the attributes, and UnityEngine.SceneManagement (SceneManager, Scene).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => Host.time;
		public static float deltaTime => Host.inFixed ? fixedDeltaTime : Host.deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedUnscaledDeltaTime => fixedDeltaTime;
		public static float timeSinceLevelLoad => Host.time - Host.levelLoadTime;
		public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = Math.Max(0, value); } }
	}

	public enum KeyCode { None, Space, Escape, G, L, O }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
		/// <summary>There is no keyboard or gamepad axis here: every axis is at rest.</summary>
		public static float GetAxis(string axisName) => 0;
	}

	public static class Debug
	{
		static void Write(string line)
		{
			Host.Log.Add(line);
			if (Host.Echo) Console.WriteLine(line);
		}
		public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
		public static void LogWarning(object message) => Write("Warning: " + message);
		public static void LogError(object message) => Write("Error: " + message);
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view of the
		/// editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>Saved values in a plain file, one "kind key value" a line, so a later start sees them.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		internal static void Open(string file)
		{
			values.Clear();
			path = file;
			if (path == null || !File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
			}
		}
		static void Save()
		{
			if (path == null) return;
			var lines = new List<string>();
			foreach (var pair in values) lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			File.WriteAllLines(path, lines);
		}
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
		/// <summary>
		/// Each Set here rewrites the whole file at once, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or a normal quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value.ToString(); Save(); }
		public static string GetString(string key) => values.TryGetValue(key, out var v) ? v : string.Empty;
		public static void SetString(string key, string value) { values[key] = value ?? string.Empty; Save(); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		/// <summary>A prefab the start program registered under that path, else Resources/path.txt beside the program.</summary>
		public static Object Load(string path)
		{
			if (Host.prefabs.TryGetValue(path, out var prefab)) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string ScreenshotFolder = ".";
		/// <summary>
		/// Logs and sets Host.QuitRequested rather than closing the program as Unity's player does;
		/// Host.Run stops its loop on that flag.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}
		/// <summary>
		/// Only logs the address; Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string file = Path.Combine(ScreenshotFolder, filename);
			var shot = new Texture2D(Screen.width * Math.Max(1, superSize), Screen.height * Math.Max(1, superSize));
			File.WriteAllBytes(file, shot.EncodeToPNG());
			Debug.Log("CaptureScreenshot " + file);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, where Unity reports the size of the current window or
		/// display.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	/// <summary>Google Play Games behind Social: logs each report and each screen asked for, and answers success.</summary>
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
			callback?.Invoke(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore " + board + " " + score);
			callback?.Invoke(true);
		}
		public static void ShowAchievementsUI() => Debug.Log("Social.ShowAchievementsUI");
		public static void ShowLeaderboardUI() => Debug.Log("Social.ShowLeaderboardUI");
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
		public static Scene GetActiveScene() => new Scene { name = Host.ActiveScene };
	}
}
