// Stands in for the Unity player: loads scene "Loading", runs frames, and takes typed lines in place of touches.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static Dictionary<UILabel, string> _shown = new Dictionary<UILabel, string>(ReferenceEqualityComparer.Instance);
	static string _page = "";
	static int _sharedCount;

	static void Main()
	{
		EngineLoop.Log = s => Console.WriteLine("log: " + s);
		EngineLoop.LoadScene("Loading");
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		EngineLoop.Step();
		Print();
		while (!lines.IsCompleted && !EngineLoop.QuitRequested)
		{
			if (lines.TryTake(out string line))
			{
				if (line.Trim() == "quit") return;
				try { Command(line.Trim()); }
				catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
				Print();
			}
			else
			{
				// No touch: time goes on as on the device.
				EngineLoop.Step();
				Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
			}
		}
	}

	/// <summary>
	/// `wait SECONDS`, `scene NAME`, `type OBJECT TEXT`, `toggle OBJECT` (a tap on that switch), or
	/// `Component.Method [args]` (a tap on the button wired to that handler). An empty line only shows what changed.
	/// </summary>
	static void Command(string line)
	{
		if (line.Length == 0) return;
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "wait")
		{
			EngineLoop.Run((int)Math.Round(float.Parse(words[1]) / EngineLoop.FrameTime));
			return;
		}
		if (words[0] == "scene")
		{
			EngineLoop.LoadScene(words[1]);
		}
		else if (words[0] == "page")
		{
			// The open web page sends a message to the game.
			if (WebviewManager.instance == null || WebviewManager.instance.webViewObject == null) throw new Exception("no open web page");
			WebviewManager.instance.webViewObject.ReceivePageMessage(line.Substring(5));
		}
		else if (words[0] == "type")
		{
			GameObject go = EngineLoop.Find(words[1]) ?? throw new Exception("no active object " + words[1]);
			go.GetComponent<UIInput>().value = string.Join(" ", words.Skip(2));
		}
		else if (words[0] == "toggle")
		{
			GameObject go = EngineLoop.Find(words[1]) ?? throw new Exception("no active object " + words[1]);
			UIToggle toggle = go.GetComponent<UIToggle>();
			toggle.value = !toggle.value;
		}
		else
		{
			Call(words[0], words.Skip(1).ToArray());
		}
		EngineLoop.Step();
	}

	static void Call(string target, string[] args)
	{
		int dot = target.IndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t)) ?? throw new Exception("no component class " + typeName);
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length) ?? throw new Exception("no method " + target + " taking " + args.Length);
		object comp = null;
		if (!m.IsStatic)
		{
			comp = typeof(EngineLoop).GetMethod("FindComponent").MakeGenericMethod(type).Invoke(null, null);
			if ((Component)comp == null) throw new Exception("no live " + typeName);
		}
		ParameterInfo[] ps = m.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
			values[i] = Arg(ps[i].ParameterType, args[i]);
		object result = m.Invoke(comp, values);
		if (result is IEnumerator routine)
			((MonoBehaviour)comp).StartCoroutine(routine);
	}

	/// <summary>A GameObject argument is the object of that name, as a button passes itself.</summary>
	static object Arg(Type t, string s)
	{
		if (t == typeof(GameObject)) return EngineLoop.Find(s) ?? new GameObject(s);
		if (t.IsEnum) return Enum.Parse(t, s);
		return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>The scene's name and the labels on active objects whose text changed since the last print.</summary>
	static void Print()
	{
		Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
		Dictionary<UILabel, string> now = new Dictionary<UILabel, string>(ReferenceEqualityComparer.Instance);
		foreach (GameObject root in EngineLoop.AllObjects.Where(g => g.transform.parent == null).ToList())
			foreach (UILabel l in root.GetComponentsInChildren<UILabel>())
			{
				now[l] = l.text ?? "";
				if (_shown.TryGetValue(l, out string old) ? old != now[l] : now[l] != "")
					Console.WriteLine("  " + Path(l.transform) + ": " + now[l].Replace("\n", "\\n"));
			}
		_shown = now;
		string page = WebviewManager.instance != null && WebviewManager.instance.webViewObject != null ? WebviewManager.instance.webViewObject.url ?? "" : "";
		if (page != _page)
			Console.WriteLine(page == "" ? "  web page closed" : "  web page: " + page);
		_page = page;
		for (; _sharedCount < GeneralShare.SharedTexts.Count; _sharedCount++)
			Console.WriteLine("  shared: " + GeneralShare.SharedTexts[_sharedCount].subject + ": " + GeneralShare.SharedTexts[_sharedCount].body);
	}

	// The names from the root down, less the groups the engine puts each widget in.
	static string Path(Transform t)
	{
		string name = t.gameObject.name;
		if (t.parent == null) return name;
		return Path(t.parent) + (name.EndsWith("_group") ? "" : "/" + name);
	}
}
