// Stand-in for Unity's visual members (Sprite, Shader, Material, Renderer, SpriteRenderer, TextMesh,
// Animator, CanvasGroup, ParticleSystem, Gradient, Camera, textures, Gizmos, GUI, GUILayout, Halo).
// Nothing is drawn: they hold the values the scripts give them. Texture2D encodes a real (blank) PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Shader : Object
	{
		/// <summary>
		/// A new shader with the given name is always returned. Unity's Shader.Find returns null
		/// when no shader has that name.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}
	public class Material : Object
	{
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? string.Empty; }
		public Material(Material source) { shader = source?.shader; name = source?.name ?? string.Empty; }
	}
	public class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetFloat(string name, float value) => values[name] = value;
		public void SetColor(string name, Color value) => values[name] = value;
		public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
	}

	public class Renderer : Component
	{
		internal MaterialPropertyBlock block = new MaterialPropertyBlock();
		public void GetPropertyBlock(MaterialPropertyBlock into)
		{
			into.values.Clear();
			foreach (var p in block.values) into.values[p.Key] = p.Value;
		}
		public void SetPropertyBlock(MaterialPropertyBlock from)
		{
			block = new MaterialPropertyBlock();
			foreach (var p in from.values) block.values[p.Key] = p.Value;
		}
	}
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		/// <summary>The last state the scripts asked for (there are no clips).</summary>
		public string state = string.Empty;
		public void Play(string stateName) => state = stateName;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		internal Color startColor = Color.white, trailColor = Color.white;
		public void Play() => isPlaying = true;
		public MainModule main => new MainModule(this);
		public TrailModule trails => new TrailModule(this);
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public Color startColor { get { return ps.startColor; } set { ps.startColor = value; } }
		}
		public struct TrailModule
		{
			readonly ParticleSystem ps;
			internal TrailModule(ParticleSystem ps) { this.ps = ps; }
			public Color colorOverLifetime { get { return ps.trailColor; } set { ps.trailColor = value; } }
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}
	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = new GradientColorKey[0];
		public Color Evaluate(float time)
		{
			if (colorKeys.Length == 0) return Color.white;
			var keys = (GradientColorKey[])colorKeys.Clone();
			Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
			if (time <= keys[0].time) return keys[0].color;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].color;
		}
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public static Camera main
		{
			get { foreach (var go in Host.Objects) if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c; return null; }
		}
		public void Render() { }
	}

	public class Texture : Object { public int width { get; protected set; } public int height { get; protected set; } }
	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored, whereas Unity sets the texture's depth buffer from it.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}
	public enum TextureFormat { ARGB32 }
	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		/// <summary>
		/// The format and mipChain arguments are ignored; pixels are always stored as Color, with
		/// no mip levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		/// <summary>Reads the active render target: there is no renderer, so the pixels stay clear.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					raw.WriteByte(Byte(c.r)); raw.WriteByte(Byte(c.g)); raw.WriteByte(Byte(c.b)); raw.WriteByte(Byte(c.a));
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			BigEndian(header, (uint)width); BigEndian(header, (uint)height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte Byte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255);
		static void BigEndian(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			BigEndian(s, (uint)data.Length);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(s, ~crc);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class GUIStyle { }
	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle[] customStyles = { new GUIStyle() };
	}
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
	}
	public static class GUILayout
	{
		/// <summary>The labels drawn in the last OnGUI pass.</summary>
		public static readonly List<string> labels = new List<string>();
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void Label(string text, params object[] options) => labels.Add(text);
	}

	/// <summary>The built-in "Halo" component, looked up by name; it only holds enabled.</summary>
	public class Halo : Behaviour { }
}
