// Stand-in for the engine's runtime services: Time, coroutine yields, Debug, Application, PlayerPrefs,
// Resources, scenes, Input, Screen and the device. Clocks advance by frames, never by the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Host;

namespace UnityEngine
{
	public static partial class Time
	{
		/// <summary>
		/// Time.Advance moves the clocks by one frame's length, with deltaTime and time scaled by
		/// timeScale; coroutine and wait objects hold their state, Input keeps key sets that
		/// EndFrame rolls over, and PlayerPrefs loads lazily from its file.
		/// </summary>
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		static float levelLoadTime;

		internal static void Advance(float frame)
		{
			frameCount++;
			deltaTime = frame * timeScale;
			time += deltaTime;
			unscaledTime += frame;
			realtimeSinceStartup += frame;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}
	}

	public partial class YieldInstruction
	{
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			this.owner = owner;
			this.root = root;
			this.methodName = methodName;
			stack.Push(root);
		}
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		readonly float until;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
			until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed partial class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public partial class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static partial class Debug
	{
		public static void Log(object message)
		{
			// A null message logs as an empty string where Unity prints Null, and
			// logMessageReceived gets an empty stack trace here, unlike Unity.
			Application.Write(LogType.Log, Convert.ToString(message, CultureInfo.InvariantCulture), "");
		}

		public static void LogWarning(object message)
		{
			Application.Write(LogType.Warning, Convert.ToString(message, CultureInfo.InvariantCulture), "");
		}

		public static void LogError(object message)
		{
			Application.Write(LogType.Error, Convert.ToString(message, CultureInfo.InvariantCulture), "");
		}

		public static void LogException(Exception exception)
		{
			Application.Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

		// The host plays a release build.
		public static bool isDebugBuild
		{
			get { return false; }
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42 }

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string identifier = "com.example.game";
		// Set by the host: what happens on Quit.
		public static Action quitting;

		// Set by the host: the game's own folder (the editor's Assets).
		public static string dataPath = AppContext.BaseDirectory;
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string bundleIdentifier { get { return identifier; } }
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

		internal static void Write(LogType type, string message, string stackTrace)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			if (logMessageReceived != null)
				logMessageReceived(message, stackTrace ?? "", type);
		}

		public static void OpenURL(string url)
		{
			// Only prints the address; nothing is opened.
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			if (quitting != null)
				quitting();
		}

		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		// A scene loads when it is in the build settings or a loaded asset bundle holds it.
		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return Array.IndexOf(Host.Loop.BuildScenes, levelName) >= 0 || AssetBundle.HoldsScene(levelName);
		}

		public static void LoadLevel(int index)
		{
			SceneManagement.SceneManager.LoadScene(index);
		}
	}

	// Saved preferences, kept in a file under Application.persistentDataPath.
	public static partial class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				// Setting Application.persistentDataPath makes the next access reload from the new
				// file and drop unsaved values; in Unity that path cannot be set.
				if (values == null || loadedFrom != FilePath)
					Load();
				return values;
			}
		}

		static void Load()
		{
			values = new Dictionary<string, object>();
			loadedFrom = FilePath;
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split(new[] { '\t' }, 3);
				if (parts.Length < 3)
					continue;
				string value = Uri.UnescapeDataString(parts[2]);
				if (parts[1] == "int")
					values[parts[0]] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[1] == "float")
					values[parts[0]] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					values[parts[0]] = value;
			}
		}

		public static IEnumerable<KeyValuePair<string, object>> All { get { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); } }

		public static void Save()
		{
			// Values reach the file only here; Unity also writes preferences when the application
			// quits, which this stub does not do.
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, All.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}
	}

	public partial class TextAsset : Object
	{
		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; internal set; }
	}

	// Resources.Load reads the game's Resources folder (copied beside the program); a prefab comes from the
	// host's table, and missing art is a blank placeholder named after its path.
	public static partial class Resources
	{
		public static Func<string, GameObject> Prefab;

		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FileFor(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir))
				return null;
			return Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).FirstOrDefault();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = FileFor(path);
				if (file != null)
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				if (type == typeof(TextAsset))
					return null;
			}
			if (type == typeof(Object) || type == typeof(GameObject))
				return Prefab == null ? null : Prefab(path);
			// Unlike Unity, which returns null for a path with no asset, any other type gets a new
			// empty object.
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// Missing art: a folder of blank placeholders.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Enumerable.Range(0, Loop.ArrayLength).Select(i => Load<T>(path + "/" + i)).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// Keys and touches come from the host: a pressed key is down for one frame and up the next.
	public static partial class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static int pressedFrame = -1;

		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static void Press(KeyCode key)
		{
			down.Add(key);
			held.Add(key);
			pressedFrame = Time.frameCount + 1;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		// Called by the host after each frame: keys pressed the frame before are released.
		public static void EndFrame()
		{
			up.Clear();
			if (Time.frameCount < pressedFrame)
				return;
			up.UnionWith(held);
			held.Clear();
			down.Clear();
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static partial class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static partial class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static partial class SystemInfo
	{
		public static string deviceUniqueIdentifier = "device-0001";
		public static string deviceModel = "Stand-in device";
		public static string operatingSystem = "Android OS 9 / API-28";
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static partial class Handheld
	{
		// A movie is logged, not shown; a missing file is tolerated, as on a device.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Console.WriteLine("Movie: " + path + " (" + controlMode + ")");
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;
		readonly int index;

		internal Scene(string name, int buildIndex)
		{
			sceneName = name;
			index = buildIndex;
		}

		public string name { get { return sceneName; } }
		public int buildIndex { get { return index; } }
	}

	public enum LoadSceneMode { Single, Additive }

	public static partial class SceneManager
	{
		internal static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return active;
		}

		// A scene that comes in an asset bundle loads only while its bundle is loaded; else the engine's error, and the
		// current scene stays.
		public static void LoadScene(string sceneName)
		{
			if (Array.IndexOf(Loop.BundleScenes, sceneName) >= 0 && !Application.CanStreamedLevelBeLoaded(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			Loop.RequestScene(sceneName);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			// An index outside the build list throws here, where Unity logs an error instead.
			Loop.RequestScene(Loop.BuildScenes[sceneBuildIndex]);
		}

		internal static void Loaded()
		{
			if (sceneLoaded != null)
				sceneLoaded(active, LoadSceneMode.Single);
		}
	}
}
