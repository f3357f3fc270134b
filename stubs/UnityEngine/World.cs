// Stand-in for the Unity engine: the player loop (messages, frames, fixed steps, coroutines,
// deferred destroy, scene loading) and the host-side calls that a host program or test makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object target, double at)> destroyQueue = new List<(Object, double)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Component> pending;
		internal static int frame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Register(GameObject go)
		{
			var tree = new List<GameObject>();
			Flatten(go, tree);
			foreach (var g in tree) { g.registered = true; objects.Add(g); }
			foreach (var c in tree.SelectMany(g => g.components).ToList())
				if (pending != null) pending.Add(c); else Activate(c);
		}

		static void Flatten(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var child in go.transform.children) Flatten(child.gameObject, into);
		}

		internal static IEnumerable<Behaviour> Behaviours(GameObject root)
		{
			var tree = new List<GameObject>();
			Flatten(root, tree);
			return tree.SelectMany(g => g.components).OfType<Behaviour>().ToList();
		}

		/// <summary>Awake once the object is active, then OnEnable while the behaviour is enabled.</summary>
		internal static void Activate(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.destroyed) Send(c, "OnEnable");
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a message if the component's class has it; an exception is logged, as Unity does.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo method = Find(c.GetType(), message);
			if (method == null || c.destroyed) return;
			try
			{
				object result = method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator routine && c is MonoBehaviour mb) Run(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static List<MonoBehaviour> Live(bool onlyEnabled)
		{
			return objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
				.OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed && (!onlyEnabled || b.enabled)).ToList();
		}

		static void Broadcast(string message)
		{
			foreach (var b in Live(true)) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
		}

		static void RunStarts()
		{
			List<MonoBehaviour> fresh;
			while ((fresh = Live(true).Where(b => !b.started).ToList()).Count > 0)
				foreach (var b in fresh) { b.started = true; Send(b, "Start"); }
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (Advance(co)) coroutines.Add(co);
			return co;
		}

		static bool Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) return false;
			}
			catch (Exception e) { Debug.LogException(e); return false; }
			co.resumeFrame = frame + 1;
			co.resumeAt = co.routine.Current is WaitForSeconds wait ? (Time.inFixedStep ? Time.fixedNow : Time.now) + wait.seconds : 0;
			return true;
		}

		internal static void Frame()
		{
			frame++;
			RunStarts();
			// Each frame here lasts a fixed 0.02 seconds times timeScale, and targetFrameRate
			// changes nothing, whereas in Unity deltaTime follows the real time each frame took.
			Time.frameDelta = 0.02f * Time.timeScale;
			Time.now += Time.frameDelta;
			while (Time.fixedDeltaTime > 0 && Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-7)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				RunStarts();
			}
			Broadcast("Update");
			foreach (var co in coroutines.ToList())
			{
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (frame >= co.resumeFrame && Time.now + 1e-5 >= co.resumeAt && !Advance(co)) coroutines.Remove(co);
			}
			Broadcast("LateUpdate");
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (var entry in destroyQueue.ToList())
				if (entry.at <= Time.now + 1e-5) { destroyQueue.Remove(entry); Remove(entry.target); }
			Application.EndOfFrame();
			Input.EndOfFrame();
		}

		internal static void Remove(Object target)
		{
			if (target == null) return;
			if (target is GameObject go)
			{
				var tree = new List<GameObject>();
				Flatten(go, tree);
				go.transform.parentTransform?.children.Remove(go.transform);
				foreach (var g in tree)
				{
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (target is Transform t) Remove(t.gameObject);
			else if (target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}

		internal static void LoadScene(int index)
		{
			foreach (var go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) Remove(go);
			Application.level = index;
			pending = new List<Component>();
			try { SceneManagement.BuildSettings.scenes[index].build(); }
			finally
			{
				var created = pending;
				pending = null;
				foreach (var c in created) Activate(c);
			}
			foreach (var b in Live(false)) Send(b, "OnLevelWasLoaded", index);
		}
	}

	/// <summary>
	/// The host's side of the stand-in: what Unity's player, editor and assets would do. The example
	/// and the tests call it to reset the world, load a first scene, step frames and give input.
	/// </summary>
	public static class Host
	{
		/// <summary>Layer names, as the project's tag manager holds them.</summary>
		public static readonly string[] layers = new string[32];
		public static string dataPath = System.IO.Path.GetTempPath();
		public static bool quit;

		public static void Reset()
		{
			foreach (var go in World.objects.ToList()) World.Remove(go);
			World.objects.Clear(); World.destroyQueue.Clear(); World.coroutines.Clear();
			Array.Clear(layers);
			new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.CopyTo(layers, 0);
			SceneManagement.BuildSettings.scenes.Clear();
			Time.Reset(); Input.Reset(); Physics2D.Reset(); Application.Reset();
			Cursor.visible = true; quit = false;
			Screen.SetResolution(1280, 720, true);
		}

		/// <summary>Loads a scene at once, as the player does with the first scene of the build.</summary>
		public static void Load(int index) { World.LoadScene(index); }

		/// <summary>Plays frames of 0.02 unscaled seconds.</summary>
		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) World.Frame(); }

		/// <summary>Plays frames until the given scaled seconds have passed.</summary>
		public static void Seconds(float seconds)
		{
			double end = Time.now + seconds;
			while (Time.now < end - 1e-5) World.Frame();
		}

		/// <summary>A GameObject kept outside the scene, as a prefab asset is.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		public static void Press(string button) { Input.Press(button); }
		public static void Release(string button) { Input.held.Remove(button); }
		public static void Press(KeyCode key) { Input.Press("key:" + key); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Joysticks(params string[] names) { Input.joysticks = names; }
	}

	public static class Time
	{
		internal static double now, fixedNow;
		internal static float frameDelta;
		internal static bool inFixedStep;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		internal static void Reset() { now = fixedNow = frameDelta = 0; inFixedStep = false; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public enum KeyCode { Escape = 27, JoystickButton7 = 337 }

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string[] joysticks = new string[0];
		internal static void Press(string name) { held.Add(name); down.Add(name); }
		internal static void EndOfFrame() { down.Clear(); held.RemoveWhere(n => n.StartsWith("key:")); }
		internal static void Reset() { held.Clear(); down.Clear(); axes.Clear(); joysticks = new string[0]; }

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains("key:" + key); }
		public static bool anyKey { get { return held.Count > 0 || axes.Values.Any(v => v != 0); } }
		public static string[] GetJoystickNames() { return joysticks; }
	}

	public sealed class AsyncOperation
	{
		internal int level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		internal static int level;
		static int? nextLevel;
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		public static int targetFrameRate = -1;
		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return SceneManagement.BuildSettings.scenes[level].name; } }
		public static string persistentDataPath { get { return Host.dataPath; } }

		public static void LoadLevel(int index) { nextLevel = index; }
		public static void LoadLevel(string name) { nextLevel = SceneManagement.BuildSettings.IndexOf(name); }
		/// <summary>Loads in the background: ready (0.9) at the end of this frame, switched in at the end of the next.</summary>
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { level = index };
			loading.Add(op);
			return op;
		}
		/// <summary>
		/// This only sets Host.quit in the stub, while Unity closes the running player.
		/// </summary>
		public static void Quit() { Host.quit = true; }

		internal static void EndOfFrame()
		{
			int? load = nextLevel;
			nextLevel = null;
			foreach (var op in loading.ToList())
			{
				if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
				loading.Remove(op);
				op.progress = 1; op.isDone = true;
				load = op.level;
			}
			if (load.HasValue) World.LoadScene(load.Value);
		}
		internal static void Reset() { level = 0; nextLevel = null; loading.Clear(); targetFrameRate = -1; }
	}

	public static class Cursor { public static bool visible = true; }

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		/// <summary>
		/// The fullscreen argument is ignored here, while Unity also switches the window mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception e) { Console.WriteLine(e); }
		/// <summary>
		/// This draws nothing in the stub, while Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scenes of the build, in build order: a name and the code that creates its objects.</summary>
	public static class BuildSettings
	{
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		public static void Add(string name, Action build) { scenes.Add((name, build)); }
		public static int IndexOf(string name) { return scenes.FindIndex(s => s.name == name); }
	}
}
