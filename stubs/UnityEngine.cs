// A plain stand-in of the Unity engine, not Unity itself: it holds only the members that the game's
// scripts call, and plays the engine's part for them: the objects and their hierarchy, the scripts'
// life cycle, coroutines, delayed calls, scene switches and the frame loop (Engine). Nothing is drawn
// and nothing sounds: audio sources record what they play, and the sign-in service always says no.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) { bool la = a, lb = b; return la && lb ? ReferenceEquals(a, b) : la == lb; }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;

		public static void DestroyImmediate(Object o)
		{
			if (o is GameObject go) Engine.Destroy(go);
			else if (o is Component c) Engine.Kill(c);
		}

		/// <summary>Components (or GameObjects and Transforms) of type T on objects active in the hierarchy.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => new Object[] { o, o.transform }.Concat(o.components)).OfType<T>().ToArray();
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool self = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			Engine.objects.Add(this);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this, name = name };
			components.Add(c);
			Engine.Sync(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
	}

	public class Transform : Component
	{
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

		public Transform parent
		{
			get => up;
			set
			{
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
				Engine.Sync(gameObject);
			}
		}

		public void Rotate(Vector3 eulers) => localEulerAngles = localEulerAngles + eulers;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public class AsyncOperation
	{
		internal string scene;
		internal float since;
		public float progress;
		public bool isDone;
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>A whole number from min up to, but not including, max.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		// Unity's console log: kept out of the screen, on the trace listeners.
		public static void Log(object message) => System.Diagnostics.Trace.WriteLine(message);
	}

	public static class Screen { public static int sleepTimeout; }
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Application
	{
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var load = new AsyncOperation { scene = name, since = Time.time };
			Engine.loads.Add(load);
			return load;
		}
	}

	/// <summary>Kept for the run only.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static bool HasKey(string key) => ints.ContainsKey(key);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		/// <summary>The stand-in's record of every clip played, in order.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		public void Play() => played.Add(clip);
		public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot);
	}

	public static class AudioListener { public static float volume = 1; }

	public class CanvasGroup : Behaviour { public float alpha = 1; }

	/// <summary>The sign-in service's stand-in: nobody is ever signed in.</summary>
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		public class LocalUser { public bool authenticated => false; }
	}

	/// <summary>
	/// The host's side of the stand-in: what Unity does between the scripts' calls. A start registers
	/// its scenes, then plays frames.
	/// </summary>
	public static class Engine
	{
		/// <summary>Seconds that an asynchronous scene load takes before the switch.</summary>
		public const float LoadTime = 1f;
		/// <summary>The scene on show, and how many scenes have been loaded.</summary>
		public static string Scene;
		public static int Loads;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pending;
		static int frame;

		public static void Register(string scene, Action create) => scenes[scene] = create;

		internal static void Load(string scene) => pending = scene;

		/// <summary>Whether anything is still to happen: a script to start, a coroutine, a delayed call, a tween or a scene switch.</summary>
		public static bool Busy => pending != null || loads.Count > 0 || routines.Count > 0 || invokes.Count > 0
			|| Behaviours().Any(b => !b.started) || Object.FindObjectsOfType<iTween>().Length > 0;

		/// <summary>Plays one frame of the given length.</summary>
		public static void Frame(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var load in loads.ToList())
			{
				// Progress stays a frame at 0.9, as Unity's does until the switch.
				if (load.progress < 0.9f)
				{
					load.progress = Math.Min(0.9f, (Time.time - load.since) / LoadTime * 0.9f);
					continue;
				}
				load.isDone = true;
				loads.Remove(load);
				pending = load.scene;
			}
			var live = Behaviours();
			foreach (var b in live.Where(b => b.live && !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in live.Where(b => b.live)) Call(b, "Update");
			foreach (var due in invokes.Where(i => Time.time >= i.at).ToList())
			{
				invokes.Remove(due);
				Call(due.owner, due.method);
			}
			foreach (var r in routines.ToList())
			{
				if (!routines.Contains(r) || r.frame >= frame) continue;
				if (r.wait is WaitForSeconds w ? Time.time >= w.until : !(r.wait is AsyncOperation a) || a.isDone) Step(r);
			}
			if (pending == null) return;
			string scene = pending;
			pending = null;
			if (!scenes.TryGetValue(scene, out var create)) throw new ArgumentException("No scene named " + scene);
			loads.Clear();
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Destroy(o);
			Scene = scene;
			Loads++;
			create();
		}

		/// <summary>A fresh start: every object destroyed, the clock at 0 and PlayerPrefs empty.</summary>
		public static void Reset()
		{
			foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Destroy(o);
			routines.Clear(); invokes.Clear(); loads.Clear(); PlayerPrefs.ints.Clear();
			pending = Scene = null;
			Time.time = 0;
			AudioListener.volume = 1;
		}

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.live).ToList();

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Coroutine { owner = owner, routine = routine };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			r.frame = frame;
			if (r.routine.MoveNext()) r.wait = r.routine.Current;
			else routines.Remove(r);
		}

		/// <summary>Calls Awake, OnEnable and OnDisable as the object and those below it become active or not.</summary>
		internal static void Sync(GameObject go)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.destroyed) continue;
				if (go.activeInHierarchy && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
				if (go.activeInHierarchy && !b.live)
				{
					b.live = true;
					Call(b, "OnEnable");
				}
				else if (!go.activeInHierarchy && b.live) Disable(b);
			}
			foreach (var child in go.transform.children.ToList()) Sync(child.gameObject);
		}

		static void Disable(MonoBehaviour b)
		{
			b.live = false;
			routines.RemoveAll(r => ReferenceEquals(r.owner, b));
			Call(b, "OnDisable");
		}

		internal static void Kill(Component c)
		{
			c.gameObject.components.Remove(c);
			if (c is MonoBehaviour b && b.live) Disable(b);
			invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
			c.destroyed = true;
		}

		internal static void Destroy(GameObject go)
		{
			foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
			foreach (var c in go.components.ToList()) Kill(c);
			go.transform.parent?.children.Remove(go.transform);
			go.destroyed = go.transform.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>A script's method by name, whatever its access, as Unity finds its messages.</summary>
		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out var m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		internal static void Call(MonoBehaviour b, string name, object argument = null)
		{
			var m = Method(b.GetType(), name);
			try
			{
				m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Switches to the scene at the end of this frame.</summary>
		public static void LoadScene(string sceneName) => Engine.Load(sceneName);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { public float fillAmount; }
}
