// The engine's part: makes a scene, runs its frames and takes the player's typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from the console. Load builds a scene and runs one frame, and each command then
/// steps the frame loop. After each frame or command, Report prints every object whose activeSelf
/// differs from the last Snapshot.
/// </summary>
public static class Stage
{
	/// <summary>
	/// Seconds of game time per frame, so "wait 1" runs fifty frames.
	/// </summary>
	public const float FrameTime = 0.02f;

	/// <summary>
	/// The scene's own script, whose fields name its objects.
	/// </summary>
	public static MonoBehaviour script;
	/// <summary>
	/// Holds the activeSelf of each object at the last Snapshot. An object made since then has no
	/// entry, so Report says nothing of it until the next snapshot.
	/// </summary>
	static Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
	/// <summary>
	/// Names from the script's public fields, taken once per Load, so a field set later does not
	/// rename its object.
	/// </summary>
	static Dictionary<GameObject, string> fieldNames = new Dictionary<GameObject, string>();

	public static void Main(string[] args)
	{
		Load(args.Length > 0 ? args[0] : "Menu");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Run(line);
	}

	public static void Load(string scene)
	{
		// Clear must come before Make, since every new GameObject joins the roots and would
		// otherwise be listed with the old scene's objects.
		EngineLoop.Clear();
		// A load asked for while the old scene ran is dropped, so Frame does not make it again.
		SceneManager.pending = null;
		SceneManager.scenesInBuild = Scenes.build;
		script = Scenes.Make(scene);
		fieldNames = FieldNames();
		Console.WriteLine("scene " + scene + " loaded" + (script == null ? ": it has no script here, so it stays empty" : ""));
		// Begin wakes the active objects only once the whole scene is built. Snapshot then comes
		// before the first Frame, so that frame's changes are reported.
		EngineLoop.Begin();
		Snapshot();
		Frame();
	}

	/// <summary>
	/// Runs one typed command, then says what it showed or hid.
	/// </summary>
	public static void Run(string line)
	{
		try
		{
			// A failing command is printed rather than thrown. Report still runs, so changes made
			// before the failure are shown and the loop goes on.
			Do(line.Trim());
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
		Report();
	}

	/// <summary>
	/// Says which objects were shown or hidden since the last report.
	/// </summary>
	static void Report()
	{
		// Compares activeSelf, not activeInHierarchy, so a child hidden only through its parent is
		// not reported.
		foreach (KeyValuePair<GameObject, string> n in Names())
			if (shown.TryGetValue(n.Key, out bool was) && was != n.Key.activeSelf)
				Console.WriteLine((was ? "hidden " : "shown ") + n.Value);
		Snapshot();
	}

	static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string[] rest = words.Skip(1).ToArray();
		if (rest.Length == 0)
			throw new Exception("missing argument in " + line);
		switch (words[0])
		{
			case "call":
				// One frame follows the call, so Start, Update and any invokes that fall due react
				// before the report.
				Call(rest[0], rest.Skip(1).ToArray());
				Frame();
				break;
			case "mouse":
				Vector3 eye = GameObject.Find("Main Camera").transform.position;
				Vector3 at = rest.Length == 2 ? new Vector3(Number(rest[0]) + eye.x, Number(rest[1]) + eye.y, 0) : Find(rest[0]).transform.position;
				// The position is kept relative to the camera, because the Camera stub adds its
				// own position back. With the camera at (0, 0, -100), "mouse 3 4" gives at (3, 4,
				// 0) and mousePosition (3, 4, 0). No frame runs.
				Input.mousePosition = new Vector3(at.x - eye.x, at.y - eye.y, 0);
				break;
			case "wait":
				// Runs frames while t is more than half a frame short of the target, so float
				// error in t neither adds nor drops a frame. "wait 1" runs at t from 0 to 0.98,
				// fifty frames; "wait 0" runs none.
				for (float t = 0; t < Number(rest[0]) - FrameTime / 2; t += FrameTime)
					Frame();
				break;
			case "repeat":
				// Rejoins the words after the count and runs them that many times. A count of zero
				// or less does nothing, and a failure ends the remaining repeats.
				for (int n = int.Parse(rest[0]); n > 0; n--)
					Do(string.Join(" ", rest.Skip(1)));
				break;
			case "load":
				Load(rest[0]);
				break;
			case "show":
				Console.WriteLine(Show(Find(rest[0])));
				break;
			default:
				throw new Exception("unknown command " + words[0]);
		}
	}

	/// <summary>
	/// A scene asked for during the frame is made only after the frame and its report, so the rest
	/// of that frame still runs in the old scene.
	/// </summary>
	static void Frame()
	{
		EngineLoop.Frame(FrameTime);
		Report();
		if (SceneManager.pending != null)
			Load(SceneManager.pending);
	}

	static void Snapshot()
	{
		shown = EngineLoop.AllObjects().ToDictionary(g => g, g => g.activeSelf);
	}

	/// <summary>
	/// Calls a method of the scene's script, or of the first component of the named type, with the
	/// typed arguments. A Slider or Scrollbar argument takes an object and the value to set.
	/// </summary>
	static void Call(string name, string[] words)
	{
		// Without a dot, the target is the scene's script. With "Type.Method" it is the first
		// component of that type name in tree order, inactive objects included.
		object target = script;
		if (name.Contains('.'))
		{
			string type = name.Split('.')[0];
			target = EngineLoop.AllObjects().SelectMany(g => g.components).FirstOrDefault(c => c.GetType().Name == type) ?? throw new Exception("no component " + type);
			name = name.Split('.')[1];
		}
		// Takes the first method of that name, private or inherited ones included, without looking
		// at its parameters. With no script and no dot this throws "no method".
		MethodInfo method = target?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == name) ?? throw new Exception("no method " + name);
		Queue<string> args = new Queue<string>(words);
		object[] values = method.GetParameters().Select(p => Argument(p.ParameterType, args)).ToArray();
		try
		{
			method.Invoke(target, values);
		}
		catch (TargetInvocationException e)
		{
			throw new Exception(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
		}
	}

	static object Argument(Type type, Queue<string> args)
	{
		if (args.Count == 0)
			throw new Exception("missing " + type.Name + " argument");
		string word = args.Dequeue();
		if (type == typeof(int))
			return int.Parse(word);
		if (type == typeof(float))
			return Number(word);
		if (type == typeof(string))
			return word;
		GameObject go = Find(word);
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Slider))
		{
			// A Slider or Scrollbar argument takes two words. "horseSlider 5" finds that object,
			// adds the component if it has none, sets its value to 5 and passes the component.
			Slider slider = go.GetComponent<Slider>() ?? go.AddComponent<Slider>();
			slider.value = Number(args.Dequeue());
			return slider;
		}
		if (type == typeof(Scrollbar))
		{
			Scrollbar bar = go.GetComponent<Scrollbar>() ?? go.AddComponent<Scrollbar>();
			bar.value = Number(args.Dequeue());
			return bar;
		}
		throw new Exception("no argument of type " + type.Name);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An object by the field of the scene's script that holds it (girls[0]), or by a path of names
	/// from there or from a root (Panel3PropsParent/2), a shown child before a hidden one.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		Match field = Regex.Match(parts[0], @"^(\w+)(\[(\d+)\])?$");
		object v = script?.GetType().GetField(field.Groups[1].Value)?.GetValue(script);
		if (v is Array a && field.Groups[3].Success)
			v = int.Parse(field.Groups[3].Value) < a.Length ? a.GetValue(int.Parse(field.Groups[3].Value)) : null;
		GameObject go = v as GameObject ?? (v as Component)?.gameObject ?? Names().FirstOrDefault(n => n.Value == parts[0]).Key;
		foreach (string part in parts.Skip(1))
			go = go?.transform.children.Select(t => t.gameObject).OrderBy(g => !g.activeSelf).FirstOrDefault(g => g.name == part);
		return go ?? throw new Exception("no object " + path);
	}

	/// <summary>
	/// Each object of the scene with the first field of the script that held it at the start, or its
	/// path of names.
	/// </summary>
	static Dictionary<GameObject, string> Names()
	{
		Dictionary<GameObject, string> names = new Dictionary<GameObject, string>(fieldNames);
		// AllObjects lists each parent before its children, so a parent already has its name when
		// a child is named. A child "2" of the field Panel3PropsParent becomes
		// Panel3PropsParent/2.
		foreach (GameObject go in EngineLoop.AllObjects().Where(g => !names.ContainsKey(g)))
			names[go] = go.transform.parent != null ? NameOf(go.transform.parent.gameObject, names) + "/" + go.name : go.name;
		return names;
	}

	static Dictionary<GameObject, string> FieldNames()
	{
		Dictionary<GameObject, string> names = new Dictionary<GameObject, string>();
		foreach (FieldInfo f in script?.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public) ?? new FieldInfo[0])
		{
			object v = f.GetValue(script);
			object[] items = v is Array a ? a.Cast<object>().ToArray() : new[] { v };
			for (int i = 0; i < items.Length; i++)
			{
				GameObject go = items[i] as GameObject ?? (items[i] as Component)?.gameObject;
				// An object held by several fields keeps the first name found.
				if (go != null && !names.ContainsKey(go))
					names[go] = f.Name + (v is Array ? "[" + i + "]" : "");
			}
		}
		return names;
	}

	static string NameOf(GameObject go, Dictionary<GameObject, string> names = null)
	{
		names = names ?? Names();
		return names.TryGetValue(go, out string name) ? name : go.name;
	}

	static string Show(GameObject go)
	{
		List<string> parts = new List<string> { go.activeInHierarchy ? "active" : go.activeSelf ? "active, in a hidden parent" : "hidden", "position " + go.transform.position };
		if (go.transform.localScale.x != 1 || go.transform.localScale.y != 1)
			parts.Add("scale " + go.transform.localScale);
		if (go.transform.rotation.eulerAngles.z != 0 || go.transform.rotation.eulerAngles.y != 0)
			parts.Add("rotation " + go.transform.rotation.eulerAngles);
		Image img = go.GetComponent<Image>();
		if (img?.sprite != null)
			parts.Add("sprite " + img.sprite.name);
		if (img != null && img.canvasRenderer.GetAlpha() != 1)
			parts.Add("image alpha " + Format(img.canvasRenderer.GetAlpha()));
		if (img != null && img.fillAmount != 1)
			parts.Add("fill " + Format(img.fillAmount));
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null)
			parts.Add("alpha " + Format(group.alpha) + (group.blocksRaycasts ? ", takes input" : ", takes no input"));
		Animator anim = go.GetComponent<Animator>();
		// New State is the Animator stub's state before any Play.
		if (anim != null && anim.state != "New State")
			parts.Add("animator " + anim.state + (anim.speed != 1 ? " at speed " + Format(anim.speed) : ""));
		if (go.GetComponent<Text>() != null)
			parts.Add("text \"" + go.GetComponent<Text>().text + "\"");
		if (go.GetComponent<Slider>() != null)
			parts.Add("slider " + Format(go.GetComponent<Slider>().value));
		if (go.GetComponent<ParticleSystem>()?.isPlaying == true)
			parts.Add("particles playing");
		return NameOf(go) + ": " + string.Join(", ", parts);
	}

	static string Format(float f)
	{
		// Gives at most three decimals with trailing zeros dropped: 0.5f gives 0.5, and one third
		// gives 0.333.
		return f.ToString("0.###", CultureInfo.InvariantCulture);
	}
}
