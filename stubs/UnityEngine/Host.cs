// Stand-in for the Unity player loop: what the engine does between the scripts. The start program and the
// tests drive it: register scene builders and prefabs, load a scene, run frames, press keys. Deterministic:
// a frame is 1/60 s of unscaled time, with 0.02 s fixed steps, and no wall clock is read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building, prefabMode;
		static string pendingScene;
		internal static long frame, fixedStep;
		internal static float time, unscaledTime, timeScale = 1, deltaTime, levelLoadTime, fixedAccumulator;
		internal static bool inFixed;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();

		/// <summary>Every line Debug writes, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Whether log lines are printed to standard output as well.</summary>
		public static bool Echo = true;
		public static bool QuitRequested { get; internal set; }
		public static string ActiveScene { get; private set; } = string.Empty;
		/// <summary>Actions queued for the start of the next frame (Photon's callbacks).</summary>
		internal static readonly List<Action> nextFrame = new List<Action>();

		/// <summary>Starts a fresh engine: no objects, scenes, prefabs; prefs kept in the given file.</summary>
		public static void Reset(string prefsFile)
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			scenes.Clear(); prefabs.Clear(); nextFrame.Clear(); Log.Clear(); keysDown.Clear(); pendingKeys.Clear();
			building = prefabMode = false; pendingScene = null; ActiveScene = string.Empty; QuitRequested = false;
			frame = fixedStep = 0; time = unscaledTime = deltaTime = levelLoadTime = fixedAccumulator = 0; timeScale = 1;
			Random.rng = new System.Random(1);
			PlayerPrefs.Open(prefsFile);
			Physics2D.Reset();
			ResetHooks?.Invoke();
		}
		/// <summary>Other stand-ins clear their static state here.</summary>
		internal static event Action ResetHooks;

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
		/// <summary>Builds a prefab: objects made inside are not live and get no messages.</summary>
		public static GameObject MakePrefab(string resourcePath, Func<GameObject> make)
		{
			bool was = prefabMode;
			prefabMode = true;
			GameObject go;
			try { go = make(); } finally { prefabMode = was; }
			if (resourcePath != null) prefabs[resourcePath] = go;
			return go;
		}
		public static void PressKey(KeyCode key) => pendingKeys.Add(key);

		internal static List<GameObject> Live() => objects.FindAll(g => !g.destroyed);

		internal static void Register(GameObject go)
		{
			if (prefabMode) { go.prefab = true; return; }
			go.live = true;
			objects.Add(go);
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && c.go.live)
			{
				behaviours.Add(mb);
				if (!building && c.go.activeInHierarchy) Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.onEnableSent && mb.go.activeInHierarchy && !mb.destroyed) { mb.onEnableSent = true; Call(mb, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.onEnableSent) { mb.onEnableSent = false; Call(mb, "OnDisable"); }
		}

		static void Hierarchy(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var child in go.transform.children.ToArray()) Hierarchy(child.gameObject, into);
		}

		internal static void ActivityChanged(GameObject go, bool wasActive)
		{
			if (!go.live || building || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			var all = new List<GameObject>();
			Hierarchy(go, all);
			foreach (var g in all)
			{
				foreach (var c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb)) continue;
					if (now && g.activeInHierarchy) Wake(mb);
					else if (!now)
					{
						Sleep(mb);
						StopCoroutines(mb);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !b.go.live || building || !b.go.activeInHierarchy) return;
			if (b.enabled) Wake(mb); else Sleep(mb);
		}

		// ---------- messages ----------
		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name) { m = candidate; break; }
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message by name, private ones included; an exception is logged and the frame goes on.</summary>
		internal static bool Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			int n = m.GetParameters().Length;
			if (n != 0 && n != args.Length) return false;
			try { m.Invoke(mb, n == 0 ? null : args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			// Keeps only the first stack frame in the logged line, where Unity's console keeps the
			// whole stack trace.
			string at = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
		}

		/// <summary>Sends a message to every behaviour on an active object (PUN's callbacks go this way).</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Call(mb, message, args);
		}

		/// <summary>Sends a message to the behaviours of one object, as Unity's SendMessage does.</summary>
		public static void Send(GameObject go, string message, params object[] args)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, message, args);
		}

		static void Each(string message)
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.enabled && mb.go.activeInHierarchy) Call(mb, message);
		}

		/// <summary>Start for every woken behaviour that has not had it, including those made by another's Start.</summary>
		static void Starts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var mb in behaviours.ToArray())
					if (!mb.destroyed && mb.awoken && !mb.started && mb.enabled && mb.go.activeInHierarchy)
					{
						mb.started = any = true;
						Call(mb, "Start");
					}
			}
		}

		// ---------- coroutines and invokes ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy || owner.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var c in coroutines)
				if (c.owner == (object)owner) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		static void Advance(Coroutine c)
		{
			c.stepped = frame;
			c.wait = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				if (y is WaitForSeconds s) c.resumeAt = time + s.seconds;
				else if (y is WaitForSecondsRealtime r) c.resumeAt = unscaledTime + r.seconds;
				else if (y is WaitForFixedUpdate) c.stepped = fixedStep;
				return;
			}
		}

		static void RunCoroutines(bool fixedPhase)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				bool ready;
				// Any yield value not tested here is waited on as null is, resuming on the next
				// frame's pass after Update; Unity gives its other yield instructions their own
				// timing, such as WaitForEndOfFrame, which resumes after rendering of the same
				// frame.
				if (fixedPhase) ready = c.wait is WaitForFixedUpdate && c.stepped < fixedStep;
				else if (c.wait is WaitForFixedUpdate) ready = false;
				else if (c.wait is WaitForSeconds) ready = time >= c.resumeAt - 1e-5f;
				else if (c.wait is WaitForSecondsRealtime) ready = unscaledTime >= c.resumeAt - 1e-5f;
				else if (c.wait is Coroutine other) ready = other.done;
				else ready = c.stepped < frame;
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (time >= inv.due - 1e-5f)
				{
					invokes.Remove(inv);
					Call(inv.owner, inv.method);
				}
			}
		}

		// ---------- instantiate and destroy ----------
		internal static Object Instantiate(Object original, Action<GameObject> beforeWake)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// An Object that is neither a GameObject nor a Component comes back itself, uncopied,
			// where Unity's Instantiate makes a clone of any Object, such as a ScriptableObject.
			if (source == null) return original;
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			beforeWake?.Invoke(copy);
			if (copy.live && !building && copy.activeInHierarchy) WakeTree(copy);
			return original is Component oc ? (Object)map[oc] : copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
				if (n is MonoBehaviour mb && go.live) behaviours.Add(mb);
				if (n is Behaviour b && c is Behaviour cb && !cb.enabled) b.enabled = false;
			}
			foreach (var child in source.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parentValue = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			Type d = f.DeclaringType;
			if (d == typeof(Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour)) return false;
			if (engineType) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, engine)) f.SetValue(to, MapValue(f.GetValue(from), map));
			}
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var mapped)) return mapped;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) copy.Add(MapValue(e, map));
				return copy;
			}
			// Any other reference value, such as an instance of a plain [Serializable] class, is
			// shared between source and copy here, while Unity's Instantiate gives the copy its
			// own instance of such a field.
			return v;
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go && go.live || obj is Component c && c.go.live) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
			else obj.destroyed = true;
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Hierarchy(go, all);
				foreach (var g in all)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour mb) { Sleep(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
				go.transform.parentValue?.children.Remove(go.transform);
				go.transform.parentValue = null;
				foreach (var g in all)
				{
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { Sleep(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
				c.go.components.Remove(c);
				c.destroyed = true;
			}
		}

		static void Purge()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			Physics2D.Purge();
		}

		// ---------- scenes ----------
		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			pendingScene = name;
		}

		/// <summary>Loads a scene at once (the start program's first scene).</summary>
		public static void LoadScene(string name)
		{
			RequestScene(name);
			if (pendingScene != null) SwitchScene();
		}

		static void SwitchScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parentValue == null && !go.keep) DestroyNow(go);
			Purge();
			ActiveScene = name;
			levelLoadTime = time;
			int first = objects.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (var go in objects.GetRange(first, objects.Count - first))
				if (!go.destroyed && go.transform.parentValue == null && go.activeInHierarchy) WakeTree(go);
		}

		/// <summary>Awake and OnEnable for every behaviour on the active objects of a new hierarchy.</summary>
		static void WakeTree(GameObject root)
		{
			var all = new List<GameObject>();
			Hierarchy(root, all);
			foreach (var g in all)
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour mb) Wake(mb);
		}

		// ---------- frames ----------
		/// <summary>Runs one frame in Unity's order.</summary>
		public static void Frame()
		{
			frame++;
			keysDown.Clear();
			keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();
			foreach (var a in nextFrame.ToArray()) { nextFrame.Remove(a); try { a(); } catch (Exception e) { LogException(e); } }
			Starts();
			unscaledTime += FrameTime;
			float dt = FrameTime * timeScale;
			fixedAccumulator += dt;
			while (timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				fixedStep++;
				inFixed = true;
				Each("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				RunCoroutines(true);
				inFixed = false;
			}
			time += dt;
			deltaTime = dt;
			Starts();
			Each("Update");
			RunCoroutines(false);
			RunInvokes();
			Each("LateUpdate");
			GUILayout.labels.Clear();
			Each("OnGUI");
			foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Purge();
			if (pendingScene != null) SwitchScene();
		}

		/// <summary>Runs frames for the given simulated (unscaled) seconds.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static IEnumerable<GameObject> Objects => Live();
	}
}
