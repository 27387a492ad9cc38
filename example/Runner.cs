using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: builds the scene, sets it going and plays typed commands on the engine stand-in's
/// frame loop (one command a line, '#' starts a comment; see the README).
/// </summary>
public static class Runner
{
	private static Camera camera;

	/// <summary>Starts the game with its PlayerPrefs (and screenshot) kept in dataDir.</summary>
	public static void Start(string dataDir)
	{
		Engine.Reset();
		PlayerPrefs.path = Path.Combine(dataDir, "playerprefs.json");
		Scene.Build(dataDir);
		camera = Scene.Get<Camera>(GameManager.Instance.objManager, "mainCamera");
		Engine.Load();
		Engine.Step();
	}

	public static void Play(TextReader input)
	{
		for (string line; (line = input.ReadLine()) != null;) Do(line);
	}

	/// <summary>At the end of input the app quits and PlayerPrefs are saved.</summary>
	public static void Quit() { Engine.Quit(); }

	public static void Do(string line)
	{
		int hash = line.IndexOf('#');
		string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		Console.WriteLine("> " + string.Join(" ", words));
		string[] args = words.Skip(1).ToArray();
		switch (words[0])
		{
			case "wait": Engine.Run(float.Parse(args[0], CultureInfo.InvariantCulture)); break;
			case "tap": Tap(args[0]); break;
			case "swipe": Swipe(args); break;
			case "call": Call(args[0], args.Skip(1).ToArray()); break;
			case "type": Type(args[0], string.Join(" ", args.Skip(1))); break;
			case "show": Show(); break;
			case "pause": Engine.Pause(); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	private static GameObject Find(string name)
	{
		GameObject[] found = Scene.AllObjects().Where(g => g.name == name).ToArray();
		return found.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Collider2D>() != null)
			?? found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
	}

	/// <summary>Screen pixels of an object's position, through the main camera.</summary>
	private static Vector3 Pixels(GameObject g)
	{
		float unit = 2f * camera.orthographicSize / Screen.height;
		Vector3 p = g.transform.position - camera.transform.position;
		return new Vector3(p.x / unit + Screen.width / 2f, p.y / unit + Screen.height / 2f, 0f);
	}

	private static void Pointer(bool down, Vector3 pixels)
	{
		Input.SetPointer(down, pixels);
		Engine.Step();
	}

	private static void Tap(string name)
	{
		GameObject g = Find(name);
		if (g == null) { Console.WriteLine("no object " + name); return; }
		Pointer(true, Pixels(g));
		Pointer(false, Pixels(g));
	}

	/// <summary>Down beside the first object, dragged over each one in turn, and up.</summary>
	private static void Swipe(string[] names)
	{
		GameObject[] targets = names.Select(Find).Where(g => g != null).ToArray();
		if (targets.Length == 0) return;
		Vector3 last = Pixels(targets[0]) + new Vector3(120f, 0f, 0f);
		Pointer(true, last);
		foreach (GameObject g in targets) Pointer(true, last = Pixels(g));
		Pointer(false, last);
	}

	private static Component Component(string typeName)
	{
		Component[] all = Scene.AllObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == typeName).ToArray();
		Component c = all.FirstOrDefault(x => x.gameObject.activeInHierarchy);
		if (c == null) Console.WriteLine(all.Length == 0 ? "no " + typeName : typeName + " is not on screen");
		return c;
	}

	/// <summary>What a UI button or an animation event does: a public method of the scene's active Type.</summary>
	private static void Call(string target, string[] args)
	{
		if (target.StartsWith("GameManager.BuyConsumeItem") || target.StartsWith("GameManager.InitBuyNonConsumeItem"))
		{ Console.WriteLine(target + ": only billing's answer grants that"); return; }
		string[] parts = target.Split('.');
		Component c = Component(parts[0]);
		MethodInfo m = c == null ? null : c.GetType().GetMethods().FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == args.Length);
		if (c == null) return;
		if (m == null) { Console.WriteLine("no method " + target); return; }
		object[] values = m.GetParameters().Select((p, i) => Arg(p.ParameterType, args[i])).ToArray();
		Transform hidden = values.OfType<Transform>().FirstOrDefault(t => !t.gameObject.activeInHierarchy);
		if (hidden != null) { Console.WriteLine(hidden.name + " is not on screen"); return; }
		Engine.Invoke(() => m.Invoke(c, values));
		Engine.Step();
	}

	private static object Arg(System.Type type, string text)
	{
		if (type == typeof(Transform)) return Find(text).transform;
		if (type == typeof(GameObject)) return Find(text);
		if (type.IsEnum) return Enum.Parse(type, text);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Types text into the UIInput of the scene's Type, whose OnChange handler then runs.</summary>
	private static void Type(string typeName, string text)
	{
		Component c = Component(typeName);
		if (c == null) return;
		UIInput input = Scene.Get<UIInput>(c, "input");
		input.value = text;
		Engine.Invoke(() => c.GetType().GetMethod("OnChange").Invoke(c, null));
		Engine.Step();
	}

	/// <summary>What the screen shows: the text of each active UILabel.</summary>
	private static void Show()
	{
		foreach (UILabel l in Scene.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).OfType<UILabel>())
			if (!string.IsNullOrEmpty(l.text)) Console.WriteLine("  " + l.name + ": " + l.text.Replace("\n", " / "));
	}
}
