// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, Resources,
// PlayerPrefs (in memory) and Debug. The host sets Time and Input as its loop and device would.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time, timeSinceLevelLoad;
		public static float timeScale = 1;
	}

	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class Screen {
		public static int width = 1280;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public class Gyroscope {
		public Quaternion attitude = Quaternion.identity;
	}

	/// <summary>Device input as the host sets it.</summary>
	public static class Input {
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static readonly HashSet<string> keysDown = new HashSet<string>();
		public static readonly Gyroscope gyro = new Gyroscope();

		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }

		internal static void Reset() {
			axes.Clear();
			buttons.Clear();
			keysDown.Clear();
			gyro.attitude = Quaternion.identity;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	public static class Application {
		public static string loadedLevelName = "";

		/// <summary>The level loads at the end of the current frame.</summary>
		public static void LoadLevel(string name) { Host.requestLoad(name); }
	}

	public static class Resources {
		public static void UnloadUnusedAssets() { System.GC.Collect(); }
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return get(key, defaultValue); }

		static T get<T>(string key, T defaultValue) {
			return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}
	}

	public static class Debug {
		/// <summary>The engine's console is standard error, apart from what a program prints.</summary>
		public static void Log(object message) { System.Console.Error.WriteLine(message); }

		/// <summary>The last rays drawn, for the host to look at.</summary>
		public static readonly List<KeyValuePair<Vector3, Vector3>> rays = new List<KeyValuePair<Vector3, Vector3>>();
		public static void DrawRay(Vector3 start, Vector3 dir) { rays.Add(new KeyValuePair<Vector3, Vector3>(start, dir)); }
	}
}
