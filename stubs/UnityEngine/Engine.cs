// Stand-in for Unity's player loop and services (Time, Screen, Input, Application, Debug, PlayerPrefs, JsonUtility, SceneManager); Engine: the player's and tests' controls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using DG.Tweening;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame lasts exactly this long, so deltaTime is always FrameTime times timeScale and
		/// realtimeSinceStartup just counts frames; Unity measures real elapsed time.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> objs = new();
		internal static readonly List<Coroutine> cos = new();
		internal static readonly List<Action> later = new();
		internal static int frame;
		static double time;

		public static IEnumerable<GameObject> Objects => objs.ToArray();

		public static void RunFrame()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time = (float)(time += Time.deltaTime);
			Time.realtimeSinceStartup = frame * FrameTime;
			Input.Begin();
			foreach (var a in later.ToArray()) { later.Remove(a); a(); }
			var ms = objs.SelectMany(o => o.comps).OfType<MonoBehaviour>().ToArray();
			foreach (var m in ms)
				if (Live(m) && !m.started) { m.started = true; m.Call("Start"); }
			foreach (var m in ms)
				if (Live(m) && m.started) m.Call("Update");
			foreach (var c in cos.ToArray()) c.Tick();
			cos.RemoveAll(c => c.done);
			DOTween.Step(Time.deltaTime);
			Physics2D.Step();
			Input.End();
		}

		static bool Live(MonoBehaviour m) => m.awoken && !m.Gone && m.enabled && m.gameObject.activeInHierarchy;

		public static void RunFrames(float seconds) { for (var n = Math.Max(1, Mathf.CeilToInt(seconds / FrameTime)); n > 0; n--) RunFrame(); }

		// As if the process quit and started again; loaded assets are kept.
		public static void Reset()
		{
			foreach (var o in objs) o.dead = true;
			objs.Clear();
			cos.Clear();
			later.Clear();
			DOTween.all.Clear();
			Physics2D.Clear();
			Input.Begin();
			Input.End();
			Input.mousePosition = default;
			frame = 0;
			time = Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			PlayerPrefs.d = null;
			AppRewardAd.AddCoins = new();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen { public static int width { get; set; } = 1080; public static int height { get; set; } = 1920; }

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static HashSet<int> next = new(), now = new();
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetMouseButtonDown(int button) => now.Contains(button);
		public static bool GetKeyDown(KeyCode key) => now.Contains(1000 + (int)key);
		// Down during the next frame only.
		public static void Press(int mouseButton) => next.Add(mouseButton);
		public static void Press(KeyCode key) => next.Add(1000 + (int)key);
		internal static void Begin() => (now, next) = (next, new());
		internal static void End() => now.Clear();
	}

	public static class Application
	{
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	// Kept as "key=value" lines, both escaped as URI data, in persistentDataPath/PlayerPrefs.txt.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> d;
		static readonly CultureInfo C = CultureInfo.InvariantCulture;
		static string F => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, string> D => d ??= !File.Exists(F) ? new() : File.ReadAllLines(F).Where(l => l.Contains('='))
			.Select(l => l.Split('=')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));

		public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, C, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var s) ? s : defaultValue;
		public static void SetInt(string key, int value) => D[key] = value.ToString(C);
		public static void SetString(string key, string value) => D[key] = value ?? "";

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(F, D.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new() { IncludeFields = true };
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Scenes are not written: the scene is a blank placeholder whose root carries the script named like it.
		public static void LoadScene(string sceneName)
		{
			// The old roots go and the new scene wakes within this call, while Unity's LoadScene
			// completes on the next frame.
			foreach (var g in Engine.objs.Where(o => o.transform.p is null && !o.keep).ToArray()) g.Kill(true);
			var root = Assets.Blank(sceneName, Assets.Script(sceneName), null, true);
			// The root is the scene's canvas (MiniGame30_3 reads it from GameController).
			if (!root.GetComponent<Canvas>()) root.Add(typeof(Canvas));
			root.Wake();
		}
	}
}
