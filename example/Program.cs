// The game's start: builds the scene as Unity would load it, then steps frames and reads commands from
// standard input, one a line, until its end (see `help`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;

public static class Program
{
	const string Help = "commands: wait SECONDS | send PATH METHOD [ARG] | key escape | tap X Y | drag X Y DY | pause | resume | cheat | screen [TEXT] | find TEXT | help";

	// A tap or a key takes a moment: the frames after it run (new screens start, labels refresh).
	const float Settle = 0.2f;

	public static void Main(string[] args)
	{
		// The tables are written in the invariant culture; the machine's UI culture stays the system language.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Contains("--new"))
		{
			File.Delete(PlayerPrefs.FilePath);
			StandIn.Reset();
		}
		SceneBuilder.Build();
		StandIn.Step();   // the scene's Starts: the first screen is made
		StandIn.Step();   // and starts
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
		if (Application.quitRequested) Console.WriteLine("(the game quit)");
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait": StandIn.Wait(Number(w[1])); break;
			case "key":
				if (w.Length < 2 || w[1] != "escape") throw new ArgumentException("the only key is escape (the back key)");
				StandIn.PressKeyUp(KeyCode.Escape);
				StandIn.Wait(Settle);
				break;
			case "send": Send(w); break;
			case "tap": Drag(Number(w[1]), Number(w[2]), 0); break;
			case "drag": Drag(Number(w[1]), Number(w[2]), Number(w[3])); break;
			// Going to the background and back, as the device tells every script.
			case "pause": StandIn.ApplicationPause(true); StandIn.Wait(Settle); break;
			case "resume": StandIn.ApplicationPause(false); StandIn.Wait(Settle); break;
			// A memory edit, as the anti-cheat detector would find it.
			case "cheat": ObscuredCheatingDetector.SimulateDetection(); StandIn.Wait(Settle); break;
			case "screen": ShowScreen(string.Join(" ", w.Skip(1))); break;
			case "find":
				foreach (var (go, path) in Active())
					if (go.name.IndexOf(string.Join(" ", w.Skip(1)), StringComparison.OrdinalIgnoreCase) >= 0) Console.WriteLine(path);
				break;
			default: Console.WriteLine(Help); break;
		}
	}

	/// <summary>
	/// A tap on the object at PATH (it may hold spaces; a path's end is enough): the first object from it
	/// upward that has METHOD gets the message, unless a button on the way there is disabled, as in NGUI.
	/// </summary>
	static void Send(string[] w)
	{
		for (int k = 1; k < w.Length - 1; k++)
		{
			GameObject go = Resolve(string.Join(" ", w.Skip(1).Take(k)));
			if (go == null) continue;
			string method = w[k + 1];
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				UIButton button = t.GetComponent<UIButton>();
				if (button != null && !button.isEnabled) { Console.WriteLine(t.name + ": the button is disabled"); return; }
				if (!t.gameObject.GetComponents<MonoBehaviour>().Any(c => Has(c.GetType(), method))) continue;
				if (w.Length == k + 2) t.gameObject.SendMessage(method);
				else t.gameObject.SendMessage(method, Arg(string.Join(" ", w.Skip(k + 2))));
				StandIn.Wait(Settle);
				return;
			}
			throw new ArgumentException("nothing from that object upward has " + method);
		}
		throw new ArgumentException("no active object at that path (try: find NAME)");
	}

	// Whether a script has a method of that name, whatever its access, as SendMessage finds it.
	static bool Has(Type type, string method)
	{
		for (; type != typeof(MonoBehaviour); type = type.BaseType)
			if (type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == method)) return true;
		return false;
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>A touch at a screen point (pixels, y up): pressed, moved dy over a third of a second, released. With dy 0, a tap.</summary>
	public static void Drag(float x, float y, float dy)
	{
		for (int i = 0; i <= 10; i++) { StandIn.Touch(new Vector3(x, y + dy * i / 10, 0), true); StandIn.Step(); }
		StandIn.Touch(new Vector3(x, y + dy, 0), false);
		StandIn.Wait(Settle);
	}

	static object Arg(string s)
	{
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (bool.TryParse(s, out bool b)) return b;
		return s;
	}

	/// <summary>The renderer's stand-in: the active labels with their texts, and the world objects by kind.</summary>
	static void ShowScreen(string filter)
	{
		GameObject mc = GameObject.Find("ModeControl");
		try { Console.WriteLine("mode: " + mc.GetComponent<CModeControl>().GetCurrentMode()); } catch (Exception) { }
		if (CGameMode.instance != null && CGameMode.instance.GetFloorData(1) != null)
		{
			Camera cam = Camera.main;
			var inView = new List<string>();
			for (int f = 1; CGameMode.instance.GetFloorData(f) is CFloor floor; f++)
			{
				float y = cam.WorldToScreenPoint(floor.floorObj.transform.position).y;
				if (y >= 0 && y <= Screen.height) inView.Add($"{f} at y {y:0} ({(floor.seal ? "sealed" : floor.unlocked ? "open" : "locked")})");
			}
			Console.WriteLine($"camera y: {cam.transform.position.y:0.##} (screen {Screen.width}x{Screen.height}); floors in view: {string.Join(", ", inView)}; "
				+ "hero on floor " + (CCommon.curHeroClass == null ? "-" : CCommon.curHeroClass.GetFloor().ToString()));
		}
		GoogleMobileAdBanner banner = GoogleMobileAd.lastBanner;
		if (banner != null && banner.IsOnScreen) Console.WriteLine($"banner: shown at x {banner.x}, y {banner.y} ({banner.width} wide)");
		var kinds = new SortedDictionary<string, int>(StringComparer.Ordinal);
		foreach (var (go, path) in Active())
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text) && path.Contains(filter))
				Console.WriteLine(path + ": " + label.text.Replace("\r", "").Replace("\n", " | ") + Disabled(go));
			// An icon on a button (a skill button has no text) shows the button's state too.
			UI2DSprite icon = go.GetComponent<UI2DSprite>();
			if (icon != null && icon.sprite2D != null && ButtonOf(go) != null && path.Contains(filter))
				Console.WriteLine(path + ": [icon " + icon.sprite2D.name + "]" + Disabled(go));
			if (!path.StartsWith("UI Root") && go.name.EndsWith("(Clone)"))
			{
				string kind = Kind(go);
				kinds[kind] = kinds.TryGetValue(kind, out int n) ? n + 1 : 1;
			}
		}
		Console.WriteLine("world: " + (kinds.Count == 0 ? "nothing" : string.Join(", ", kinds.Select(k => k.Key + " " + k.Value))));
	}

	// A label or icon on a button (or in a list row that is a button) shows whether the button takes taps.
	static string Disabled(GameObject go) => ButtonOf(go) is UIButton b && !b.isEnabled ? "  [disabled]" : "";

	static UIButton ButtonOf(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIButton b = t.GetComponent<UIButton>();
			if (b != null) return b;
		}
		return null;
	}

	static string Kind(GameObject go)
	{
		CUnitBase unit = go.GetComponent<CUnitBase>();
		if (unit != null)
			return unit is CUnitHero ? "hero" : unit.GetType().Name.StartsWith("CUnitBoss") ? "boss" : unit is CUnitMonster ? "monster" : "unit";
		if (go.GetComponent<CBullet>() != null || go.GetComponent<CLifeDrain>() != null) return "bullet";
		if (go.GetComponent<CCoinDrop>() != null) return "coin";
		if (go.GetComponent<CTomb>() != null) return "tomb";
		if (go.GetComponent<CTrap>() != null) return "trap";
		if (go.GetComponent<Fairy>() != null) return "fairy";
		if (go.GetComponent<CCloud>() != null) return "cloud";
		if (go.GetComponent<CInactiveTimer>() != null) return "effect";
		if (go.name.StartsWith("sfx")) return "sound";
		return go.name.Substring(0, go.name.Length - "(Clone)".Length);
	}

	public static GameObject Resolve(string path)
	{
		foreach (var (go, p) in Active())
			if (p == path || p.EndsWith("/" + path)) return go;
		return null;
	}

	/// <summary>Every active object with its path; a later sibling of the same name is NAME#1, NAME#2, ...</summary>
	public static IEnumerable<(GameObject, string)> Active()
	{
		var stack = new Stack<(Transform, string)>();
		foreach (var r in Named(StandIn.Roots.Select(g => g.transform), "").Reverse()) stack.Push(r);
		while (stack.Count > 0)
		{
			var (t, path) = stack.Pop();
			if (!t.gameObject.activeSelf) continue;
			yield return (t.gameObject, path);
			var children = Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i));
			foreach (var c in Named(children, path + "/").Reverse()) stack.Push(c);
		}
	}

	static IEnumerable<(Transform, string)> Named(IEnumerable<Transform> ts, string prefix)
	{
		var seen = new Dictionary<string, int>();
		foreach (Transform t in ts.ToList())
		{
			int n = seen.TryGetValue(t.gameObject.name, out int k) ? k : 0;
			seen[t.gameObject.name] = n + 1;
			yield return (t, prefix + t.gameObject.name + (n > 0 ? "#" + n : ""));
		}
	}
}
