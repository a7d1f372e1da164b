// Stand-in for Unity's services the game calls: Time, Input, Application, Screen, PlayerPrefs (kept in a file), Resources, assets, renderers, Camera, audio, Debug, WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime => StandIn.FrameTime * timeScale;
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime => StandIn.FrameTime;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		internal static HashSet<KeyCode> pending = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		// The primary button (a touch): held this frame and the last, and where it is.
		internal static bool held, wasHeld, pendingHeld;
		internal static Vector3 pendingPosition;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
	}

	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = MachineLanguage();

		/// <summary>The machine's language (its current UI culture), as Unity reports the device's; English when it is none of Unity's.</summary>
		internal static SystemLanguage MachineLanguage()
		{
			CultureInfo c = CultureInfo.CurrentUICulture;
			return Enum.TryParse((c.IsNeutralCulture ? c : c.Parent).EnglishName, out SystemLanguage l) ? l : SystemLanguage.English;
		}
		public static int targetFrameRate = -1;
		/// <summary>Stand-in only: set when the game calls Quit.</summary>
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
		public static int sleepTimeout = -2;   // Unity's SleepTimeout.SystemSetting
	}

	public static class PlayerPrefs
	{
		static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.prefs");
		static Dictionary<string, object> prefs;

		/// <summary>Stand-in only: the file the prefs are kept in (read again when changed).</summary>
		public static string FilePath { get { return path; } set { path = value; prefs = null; } }

		static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }

		// One line a key: type letter, tab, key, tab, value; tabs, newlines and backslashes escaped.
		internal static void Reload()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), v = Unescape(f[2]);
				prefs[key] = f[0] == "i" ? int.Parse(v) : (object)v;
			}
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var p in Prefs)
			{
				sb.Append(p.Value is int ? "i" : "s").Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.ToString())).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object v) { Prefs[key] = v; }   // kept on disk by Save, as in Unity
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object[]> registeredAll = new Dictionary<string, Object[]>();

		/// <summary>Stand-in only: what Load(path) answers (prefabs, placeholder art and sounds).</summary>
		public static void Register(string path, Object obj) { registered[path] = obj; }
		/// <summary>Stand-in only: what LoadAll(path) answers.</summary>
		public static void RegisterAll(string path, Object[] objs) { registeredAll[path] = objs; }
		internal static void Clear() { registered.Clear(); registeredAll.Clear(); }

		/// <summary>A registered object, else a TextAsset from Resources/&lt;path&gt;.csv or .txt next to the program, else null.</summary>
		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object o)) return o;
			foreach (string ext in new[] { ".csv", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file), Path.GetFileName(path));
			}
			return null;
		}
		public static Object[] LoadAll(string path) => LoadAll<Object>(path);
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (registeredAll.TryGetValue(path, out Object[] all)) return all.OfType<T>().ToArray();
			return Load(path) is T one ? new[] { one } : new T[0];
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
		public TextAsset(string text, string name) { this.text = text; this.name = name; }
	}

	/// <summary>Placeholder art: only a name.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum TextAnchor { MiddleLeft }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The active object tagged MainCamera, else the one named "Main Camera".</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() != null) ?? GameObject.Find("Main Camera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float HalfWidth => orthographicSize * Screen.width / Screen.height;
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2, (p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth, c.y + (p.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + p.z);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine("[log] " + message);
		public static void LogError(object message) => Console.Error.WriteLine("[log] error: " + message);
	}

	/// <summary>No network: the address is recorded and logged, and the request is done at once.</summary>
	public class WWW
	{
		/// <summary>Stand-in only: every address asked for.</summary>
		public static readonly List<string> requested = new List<string>();
		public WWW(string url) { requested.Add(url); Debug.Log("WWW " + url); }
	}
}
