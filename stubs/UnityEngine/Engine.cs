// Plain stand-in for the Unity engine: the player loop that runs the scripts, with scenes, lifecycle
// messages, SendMessage, coroutines, time, input and PlayerPrefs. The host registers scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1 / 60f;
		const float FixedTime = 0.02f;
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static int frame, pendingLevel = -1;
		static float fixedClock;
		internal static Vector2? click;

		/// <summary>What the last frame's OnGUI calls showed.</summary>
		public static readonly List<GUIRecord> shown = new List<GUIRecord>();
		public static bool quit;
		public static event Action<string> SceneLoaded;

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int SceneCount { get { return scenes.Count; } }
		public static string SceneName(int index) { return scenes[index].Key; }

		/// <summary>Ends every object, the kept ones too, and puts time, input and sound back to the start.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList())
				Destroy(go);
			coroutines.Clear();
			Physics.Clear();
			Time.time = fixedClock = 0;
			Time.timeScale = 1;
			Input.Clear();
			Input.axes.Clear();
			Input.acceleration = Vector3.zero;
			AudioListener.pause = quit = false;
			pendingLevel = -1;
			Application.loadedLevel = 0;
		}

		public static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		/// <summary>Loads scene 0 at once.</summary>
		public static void Start() { Load(0); }

		/// <summary>A mouse click, at a screen point from the top left, for the next frame.</summary>
		public static void Click(float x, float y) { click = new Vector2(x, y); }

		public static void Frame()
		{
			frame++;
			StartPending();
			float frameClock = Time.time + FrameTime * Time.timeScale;
			while (fixedClock + FixedTime <= frameClock + 1e-5f)
			{
				fixedClock += FixedTime;
				Time.time = fixedClock;
				Time.deltaTime = FixedTime;
				Call("FixedUpdate");
				Physics.Step(FixedTime);
			}
			Time.time = frameClock;
			Time.deltaTime = FrameTime * Time.timeScale;
			if (click.HasValue)
			{
				var hit = Live<GUITexture>().LastOrDefault(t => t.screenRect.Contains(click.Value));
				hit?.SendMessage("OnMouseUp");
			}
			StartPending();
			Call("Update");
			foreach (var c in coroutines.ToList())
				if (c.steppedFrame != frame && Time.time >= c.resumeAt - 1e-5f && c.owner.gameObject.activeInHierarchy)
					Step(c);
			Call("LateUpdate");
			shown.Clear();
			foreach (var b in Live<MonoBehaviour>().Where(b => b.started))
			{
				GUI.matrix = Matrix4x4.identity;
				GUI.skin = null;
				// OnGUI runs once per frame here, after Update, coroutines and LateUpdate; Unity
				// calls it several times a frame, once for each GUI event.
				Invoke(b, "OnGUI", null);
			}
			Input.Clear();
			if (pendingLevel >= 0)
				Load(pendingLevel);
		}

		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= scenes.Count)
				throw new ArgumentException("Scene " + index + " is not in the build");
			pendingLevel = index;
		}
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		static void Load(int index)
		{
			pendingLevel = -1;
			foreach (var go in objects.Where(o => !o.kept && (o.transform.parent == null || !Root(o).kept)).ToList())
				Destroy(go);
			Physics.Clear();
			shown.Clear();
			Application.loadedLevel = index;
			building = true;
			scenes[index].Value();
			building = false;
			foreach (var go in objects.ToList())
				Activated(go);
			SceneLoaded?.Invoke(scenes[index].Key);
		}

		static GameObject Root(GameObject go) { return go.transform.parent == null ? go : Root(go.transform.parent.gameObject); }

		/// <summary>Awake, once, on each script of an object that is now active; never while a scene is being built.</summary>
		internal static void Activated(GameObject go)
		{
			if (building || !go.activeInHierarchy)
				return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.awoken && !b.destroyed)
				{
					b.awoken = true;
					Invoke(b, "Awake", null);
				}
			foreach (var child in go.transform.children.ToList())
				Activated(child.gameObject);
		}

		static void StartPending()
		{
			foreach (var b in Live<MonoBehaviour>())
				if (b.awoken && !b.started && !b.destroyed)
				{
					b.started = true;
					Invoke(b, "Start", null);
				}
		}

		static void Call(string message)
		{
			foreach (var b in Live<MonoBehaviour>())
				if (b.started && !b.destroyed && b.gameObject.activeInHierarchy)
					Invoke(b, message, null);
		}

		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed)
					Invoke(b, message, arg);
		}

		/// <summary>Calls the method of that name, whatever its access, with its one parameter or none.</summary>
		static void Invoke(MonoBehaviour b, string name, object arg)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out var method))
			{
				for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = method;
			}
			if (method == null)
				return;
			object result;
			try
			{
				result = method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine)
				Run(b, routine);
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = frame;
			if (!c.routine.MoveNext())
				coroutines.Remove(c);
			else
				c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
		}

		internal static Object Find(Type type)
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		internal static void Destroy(Object obj)
		{
			if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(r => r.owner == c);
				return;
			}
			var go = (GameObject)obj;
			foreach (var child in go.transform.children.ToList())
				Destroy(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
			foreach (var part in go.components)
				part.destroyed = true;
			coroutines.RemoveAll(r => r.owner.gameObject == go);
		}

		internal static void Keep(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).kept = true; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always LinuxPlayer in this stub, whereas Unity reports the platform the player actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(Engine.SceneIndex(name)); }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 and assignable here; in Unity these are read-only and give the real
		/// screen size.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values stay only in this in-memory dictionary and are gone when the process ends,
		/// whereas Unity saves PlayerPrefs to disk.
		/// </summary>
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
		public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : string.Empty; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	/// <summary>
	/// Only two phases here; Unity also has Moved, Stationary and Canceled.
	/// </summary>
	public enum TouchPhase { Began, Ended }
	/// <summary>
	/// Only Escape exists here; Unity's KeyCode has a value for each key.
	/// </summary>
	public enum KeyCode { Escape }

	public struct Touch
	{
		/// <summary>Screen pixels from the bottom left, as in Unity.</summary>
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input as the host feeds it; keys and touches last one frame.</summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }

		internal static void Clear()
		{
			touches = new Touch[0];
			keys.Clear();
			Engine.click = null;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public enum AndroidActivityIndicatorStyle { Small }

	/// <summary>
	/// Both methods do nothing in this stub; on a handheld device Unity shows a spinning activity
	/// indicator.
	/// </summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
	}
}
