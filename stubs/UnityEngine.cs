// Stand-in for the Unity engine, which is the host program and is not rebuilt: the objects, components
// and calls that the game's scripts use, run on a frame loop that the start program drives. No drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (EngineLoop.running && copy.activeSelf)
				EngineLoop.Activate(copy, true);
			return copy;
		}

		public static void Destroy(Component c)
		{
			// Removes the component at once, with no OnDisable or OnDestroy. Unity destroys it
			// after the current Update loop and calls both.
			c.gameObject.components.Remove(c);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Transform.roots.Add(transform);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (EngineLoop.running && was != activeInHierarchy)
				EngineLoop.Activate(this, value);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (EngineLoop.running && activeInHierarchy && c is MonoBehaviour mb)
				EngineLoop.Wake(mb);
			return c;
		}

		public static GameObject Find(string name)
		{
			// Matches only the whole name, whereas Unity also reads a name containing / as a path
			// down the hierarchy.
			return EngineLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				received |= EngineLoop.Call(mb, methodName);
			if (!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			Transform.roots.Remove(copy.transform);
			copy.active = active;
			copy.components = components.Select(c => c.Clone()).ToList();
			foreach (Component c in copy.components)
				c.gameObject = copy;
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.children = new List<Transform>();
			copy.transform.parentT = parent;
			copy.transform.Siblings.Add(copy.transform);
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour mb)
				mb.awoken = mb.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so setting it calls neither OnEnable nor OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation { target = this, method = methodName, time = Time.time + time, rate = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation { target = this, method = methodName, time = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke()
		{
			EngineLoop.invokes.RemoveAll(i => i.target == this);
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}
	}

	/// <summary>
	/// The host's side: the start program builds a scene's objects, calls Begin, then Frame once a
	/// frame, and Clear before the next scene.
	/// </summary>
	public static class EngineLoop
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time, rate;
		}

		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool running;

		public static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Transform t in Transform.roots.ToList())
				Collect(t, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.children.ToList())
				Collect(child, list);
		}

		/// <summary>
		/// Ends the scene's set-up: Awake and OnEnable on every active object.
		/// </summary>
		public static void Begin()
		{
			running = true;
			foreach (Transform t in Transform.roots.ToList())
				if (t.gameObject.activeSelf)
					Activate(t.gameObject, true);
		}

		public static void Clear()
		{
			running = false;
			invokes.Clear();
			Transform.roots.Clear();
		}

		/// <summary>
		/// Advances the time by dt, then runs Start where due, Update, and the invokes that fall due.
		/// </summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour mb in live.Where(m => !m.started))
			{
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in live)
				if (mb.gameObject.components.Contains(mb) && mb.gameObject.activeInHierarchy && mb.enabled)
					Call(mb, "Update");
			foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (!invokes.Contains(inv))
					continue;
				if (inv.rate < 0)
					invokes.Remove(inv);
				Call(inv.target, inv.method);
				inv.time += inv.rate;
			}
		}

		static List<MonoBehaviour> Live()
		{
			return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled && m.awoken).ToList();
		}

		internal static void Activate(GameObject go, bool value)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (value)
					Wake(mb);
				else if (mb.enabled && mb.awoken)
					Call(mb, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf)
					Activate(child.gameObject, value);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled)
				Call(mb, "OnEnable");
		}

		/// <summary>
		/// Calls a method without parameters by name, private ones too. False where the type has none.
		/// </summary>
		internal static bool Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null)
				return false;
			try
			{
				m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the script's exception to the caller, so the command fails, where Unity
				// logs it and goes on with the frame.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
	}

	public class Transform : Component
	{
		internal static List<Transform> roots = new List<Transform>();
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get { return parentT; } }
		public int childCount { get { return children.Count; } }
		internal List<Transform> Siblings { get { return parentT != null ? parentT.children : roots; } }

		/// <summary>
		/// The world position: the parents' positions added up, as no scene here scales or turns a parent.
		/// </summary>
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public void SetParent(Transform p)
		{
			Vector3 world = position;
			Siblings.Remove(this);
			parentT = p;
			Siblings.Add(this);
			position = world;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public int GetSiblingIndex()
		{
			return Siblings.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			Siblings.Remove(this);
			Siblings.Insert(Math.Min(index, Siblings.Count), this);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(Siblings.Count);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>
		/// Always centred on sizeDelta, whereas Unity's rect also depends on the pivot and anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	/// <summary>
	/// An orthographic camera at one world unit a pixel, its screen origin on its own x and y.
	/// </summary>
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + position.x, eye.y + position.y, eye.z + position.z);
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept in a file, as on a device. The setting PLAYERPREFS names the file.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";

		static Dictionary<string, int> Read()
		{
			if (!File.Exists(file))
				return new Dictionary<string, int>();
			return File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Read().TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static int Range(int min, int max)
		{
			return rng.Next(min, max);
		}
	}

	public class CanvasGroup : Component
	{
		/// <summary>
		/// In Unity, CanvasGroup derives from Behaviour; here it has no enabled field.
		/// </summary>
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class Sprite : Object
	{
		public Bounds bounds;

		public Sprite(string name, Vector2 size)
		{
			this.name = name;
			bounds.size = new Vector3(size.x, size.y, 0);
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		internal string state = "New State";

		public void Play(string stateName)
		{
			state = stateName;
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			// Layer and normalizedTime are ignored here, whereas Unity uses them to pick the layer
			// and the start point.
			state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name)
		{
			return state == name;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			// Nothing stops the system, so isPlaying stays true, where in Unity a system that does
			// not loop stops after its duration.
			isPlaying = true;
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// The speaker is a device and is not rebuilt: a source reports which clip plays and when it stops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;

		public void Play()
		{
			// isPlaying stays true until Stop, whereas in Unity it turns false once a clip that
			// does not loop ends.
			isPlaying = true;
			Debug.Log("[sound] " + clip.name + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Debug.Log("[sound] " + oneShot.name);
		}

		public void Stop()
		{
			if (isPlaying)
				Debug.Log("[sound] " + clip.name + " stops");
			isPlaying = false;
		}
	}
}
