// Stand-in for the Unity engine (UnityEngine), which no registry serves. A plain host for the
// game's scripts: only the members that they, the example and the tests call. Host.Frame runs
// one frame in Unity's order; Application, Resources and Input take what the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side: the frame loop and everything that lives in the loaded scene.</summary>
	public static class Host
	{
		/// <summary>
		/// Each frame moves the clock by this fixed 1/32 second, whereas Unity's frame time varies
		/// with the frame rate.
		/// </summary>
		public const double frameLength = 1.0 / 32;
		static double time;
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Pending> pending = new List<Pending>();
		static readonly List<(GameObject target, double due)> destroys = new List<(GameObject, double)>();

		class Pending
		{
			public MonoBehaviour owner;
			public double due;
			public string method;
			public float repeat = -1;
			public IEnumerator routine;
		}

		public static IReadOnlyList<GameObject> objects => live;

		/// <summary>Empties the scene, the clock, the scenes, assets and input.</summary>
		public static void Reset()
		{
			live.Clear();
			behaviours.Clear();
			pending.Clear();
			destroys.Clear();
			time = 0;
			Application.Reset();
			Resources.assets.Clear();
			Input.Clear();
		}

		public static void Frame()
		{
			if (Application.isQuitting)
				return;
			time += frameLength;
			for (var i = 0; i < behaviours.Count; i++)
				if (!behaviours[i].awoken && behaviours[i].gameObject.activeInHierarchy)
				{
					behaviours[i].awoken = true;
					Call(behaviours[i], "Awake");
				}
			for (var i = 0; i < behaviours.Count; i++)
				if (behaviours[i].awoken && !behaviours[i].started && Runs(behaviours[i]))
				{
					behaviours[i].started = true;
					Call(behaviours[i], "Start");
				}
			for (var i = 0; i < behaviours.Count; i++)
				if (behaviours[i].started && Runs(behaviours[i]))
					Call(behaviours[i], "Update");
			foreach (var item in pending.Where(p => p.due <= time).OrderBy(p => p.due).ToList())
			{
				if (!pending.Contains(item))
					continue;
				if (item.routine != null || item.repeat < 0)
					pending.Remove(item);
				else
					item.due += item.repeat;
				if (item.routine != null)
					Step(item.owner, item.routine);
				else
					Call(item.owner, item.method);
			}
			foreach (var item in destroys.Where(d => d.due <= time).ToList())
			{
				destroys.Remove(item);
				Remove(item.target);
			}
			Input.Clear();
			Application.LoadPending();
		}

		static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

		internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
		{
			var found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
			found?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Add(GameObject gameObject) => live.Add(gameObject);

		internal static void Add(MonoBehaviour behaviour) => behaviours.Add(behaviour);

		/// <summary>Takes the object and its children out of the scene, with their invokes.</summary>
		internal static void Remove(GameObject gameObject)
		{
			foreach (var gone in live.Where(o => o.IsWithin(gameObject)).ToList())
			{
				live.Remove(gone);
				behaviours.RemoveAll(b => b.gameObject == gone);
				pending.RemoveAll(p => p.owner.gameObject == gone);
			}
		}

		internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat) =>
			pending.Add(new Pending { owner = owner, due = time + delay, method = method, repeat = repeat });

		internal static void Cancel(MonoBehaviour owner, string method) =>
			pending.RemoveAll(p => p.owner == owner && p.method == method);

		/// <summary>Runs a coroutine to its next yield and schedules the rest.</summary>
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				pending.Add(new Pending { owner = owner, due = time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine = routine });
		}

		internal static void Destroy(GameObject gameObject, float delay) => destroys.Add((gameObject, time + delay));
	}

	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			// Only the original's own components are copied, shallowly, and no child objects,
			// while Unity's Instantiate clones the whole hierarchy.
			foreach (var component in source.components.Skip(1))
			{
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.Attach(clone);
			}
			return copy;
		}

		/// <summary>
		/// This takes GameObjects only, so destroying a component throws here, where Unity removes
		/// just that component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Host.Destroy((GameObject)obj, t);

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		bool activeSelf = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Host.Add(this);
			Attach(new Transform());
		}

		public Transform transform => (Transform)components[0];

		public Collider2D collider2D => GetComponent<Collider2D>();

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// This only flips the flag. An object activated here is awakened at the next Frame, while
		/// Unity runs Awake inside SetActive.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		internal bool IsWithin(GameObject ancestor) => this == ancestor || (transform.parent != null && transform.parent.gameObject.IsWithin(ancestor));

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				behaviour.awoken = behaviour.started = false;
				Host.Add(behaviour);
			}
		}

		/// <summary>
		/// Awake waits for the next Frame here, whereas Unity calls it inside AddComponent when the
		/// object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			Attach(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the method on every MonoBehaviour of this object and its children that has it.</summary>
		public void BroadcastMessage(string methodName, params object[] args)
		{
			// A message that no behaviour takes passes silently here, unlike Unity, whose default
			// RequireReceiver option logs an error.
			foreach (var receiver in Host.objects.Where(o => o.IsWithin(this)).ToList())
				foreach (var behaviour in receiver.components.OfType<MonoBehaviour>().ToList())
					Host.Call(behaviour, methodName, args);
		}

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name => gameObject.name;

		public string tag => gameObject.tag;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => Host.Schedule(this, methodName, time, -1);

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Schedule(this, methodName, time, repeatRate);

		public void CancelInvoke(string methodName) => Host.Cancel(this, methodName);

		public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>A box of the given size round its transform.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);

		internal bool Contains(Vector3 point) =>
			Math.Abs(point.x - transform.position.x) <= size.x / 2 && Math.Abs(point.y - transform.position.y) <= size.y / 2;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public void Play() => Debug.Log("sound " + name);
	}

	public static class Application
	{
		static readonly List<(string name, Action lay)> scenes = new List<(string, Action)>();
		static int toLoad = -1;

		public static int loadedLevel { get; private set; } = -1;

		public static string loadedLevelName => scenes[loadedLevel].name;

		public static bool isQuitting { get; private set; }

		/// <summary>The host adds the build's scenes in build order, each with what lays it.</summary>
		public static void AddScene(string name, Action lay) => scenes.Add((name, lay));

		public static void LoadLevel(string name) => toLoad = scenes.FindIndex(s => s.name == name);

		public static void LoadLevel(int index) => toLoad = index;

		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

		public static void Quit() => isQuitting = true;

		internal static void LoadPending()
		{
			if (toLoad < 0)
				return;
			loadedLevel = toLoad;
			toLoad = -1;
			foreach (var gone in Host.objects.Where(o => o.transform.parent == null && !o.persistent).ToList())
				Host.Remove(gone);
			scenes[loadedLevel].lay();
		}

		internal static void Reset()
		{
			scenes.Clear();
			toLoad = loadedLevel = -1;
			isQuitting = false;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host registers an asset; it is kept out of every scene.</summary>
		public static void Add(string name, GameObject asset)
		{
			Host.Remove(asset);
			assets[name] = asset;
		}

		/// <summary>
		/// An unknown path throws KeyNotFoundException here, where Unity returns null.
		/// </summary>
		public static Object Load(string path) => assets[path];
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live in memory only for this process, where Unity saves them to disk across runs.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) => prefs.TryGetValue(key, out var value) ? (int)value : 0;

		public static void SetInt(string key, int value) => prefs[key] = value;

		public static string GetString(string key) => prefs.TryGetValue(key, out var value) ? (string)value : "";

		public static void SetString(string key, string value) => prefs[key] = value;

		public static void DeleteAll() => prefs.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 position, TouchPhase phase)
		{
			this.position = position;
			this.phase = phase;
		}
	}

	/// <summary>What the host sets holds for the next frame only.</summary>
	public static class Input
	{
		static bool clicked;
		static Touch[] touches = new Touch[0];
		static readonly List<KeyCode> keys = new List<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static int touchCount => touches.Length;

		public static void Click(Vector3 position)
		{
			clicked = true;
			mousePosition = position;
		}

		public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;

		public static void Press(KeyCode key) => keys.Add(key);

		public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

		public static Touch GetTouch(int index) => touches[index];

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void Clear()
		{
			clicked = false;
			touches = new Touch[0];
			keys.Clear();
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	/// <summary>Screen x,y are world x,y.</summary>
	public class Camera
	{
		public static Camera main { get; } = new Camera();

		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
	}

	/// <summary>
	/// GetRayIntersection ignores its distance argument, which in Unity limits how far the ray
	/// reaches.
	/// </summary>
	public static class Physics2D
	{
		/// <summary>Of the enabled colliders on active objects that hold the point, the nearest (lowest z).</summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance) => new RaycastHit2D
		{
			collider = Host.objects.Where(o => o.activeInHierarchy).Select(o => o.collider2D)
				.Where(c => c != null && c.enabled && c.Contains(ray.origin))
				.OrderBy(c => c.transform.position.z).FirstOrDefault(),
			point = ray.origin
		};
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
	}

	public static class Random
	{
		/// <summary>
		/// Range never returns its maximum, since NextDouble stays below 1, while Unity's float
		/// Range can return both bounds.
		/// </summary>
		static readonly System.Random generator = new System.Random();

		/// <summary>A value between the two bounds, in either order.</summary>
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}
}
