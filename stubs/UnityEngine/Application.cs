// Stand-in for the Unity engine: Application, Time, Input, Screen, SystemInfo, Debug, GUI, Gizmos, Handheld and their enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Spanish = 34,
		Unknown = 42
	}

	public enum DeviceOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		FaceUp = 5,
		FaceDown = 6
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public static class Application
	{
		internal static string s_PersistentDataPath;
		internal static string s_TemporaryCachePath;
		internal static RuntimePlatform s_Platform = RuntimePlatform.LinuxPlayer;
		internal static SystemLanguage s_SystemLanguage = SystemLanguage.English;
		internal static string s_LoadedLevelName = "";
		internal static NetworkReachability s_InternetReachability = NetworkReachability.NotReachable;
		internal static bool s_Paused;

		public static string dataPath { get { return Host.AssetsPath; } }
		public static string streamingAssetsPath { get { return Host.AssetsPath + "/StreamingAssets"; } }
		/// <summary>
		/// Each run gets a fresh random folder under the system temp path, created on first use,
		/// unlike Unity, whose persistent path stays the same for an app across runs.
		/// </summary>
		public static string persistentDataPath { get { return Folder(ref s_PersistentDataPath, "persistent"); } }
		public static string temporaryCachePath { get { return Folder(ref s_TemporaryCachePath, "cache"); } }
		public static RuntimePlatform platform { get { return s_Platform; } }
		public static SystemLanguage systemLanguage { get { return s_SystemLanguage; } }
		/// <summary>
		/// Always true here; in the Unity editor it is false outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		// There is no network here unless the host says so.
		public static NetworkReachability internetReachability { get { return s_InternetReachability; } }

		static string Folder(ref string path, string kind)
		{
			if (path == null)
				path = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N").Substring(0, 12), kind).Replace('\\', '/');
			Directory.CreateDirectory(path);
			return path;
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}

		// On a phone the page opens in another app, which pauses the game until the player comes back;
		// nothing opens here, so the game resumes on the next frame.
		public static void OpenURL(string url)
		{
			Debug.Log("[OpenURL] " + url);
			Host.OpenedURLs.Add(url);
			Engine.Broadcast("OnApplicationPause", true);
			s_Paused = true;
		}

		public static void Quit()
		{
			Debug.Log("[Quit]");
			Engine.Broadcast("OnApplicationQuit", null);
			Host.QuitRequested = true;
		}

		internal static void Reset()
		{
			s_PersistentDataPath = null;
			s_TemporaryCachePath = null;
			s_Platform = RuntimePlatform.LinuxPlayer;
			s_SystemLanguage = SystemLanguage.English;
			s_LoadedLevelName = "";
			s_InternetReachability = NetworkReachability.NotReachable;
			s_Paused = false;
		}
	}

	public static class Time
	{
		internal const float FrameTime = 1f / 60f;
		internal static int s_FrameCount;
		internal static float s_Time;
		static float s_TimeScale = 1f;

		/// <summary>
		/// A fixed 1/60 second per frame times timeScale, unlike Unity, which measures the real
		/// frame time.
		/// </summary>
		public static float deltaTime { get { return s_TimeScale * FrameTime; } }
		public static float time { get { return s_Time; } }
		/// <summary>
		/// Counts frames at 1/60 second each, so it tracks frames rather than wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_FrameCount * FrameTime; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame()
		{
			s_FrameCount++;
			s_Time += deltaTime;
		}

		internal static void Reset()
		{
			s_FrameCount = 0;
			s_Time = 0f;
			s_TimeScale = 1f;
		}
	}

	public static class Input
	{
		internal static Vector3 s_NextMousePosition;
		internal static readonly bool[] s_NextButtons = new bool[3];
		internal static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
		static Vector3 s_MousePosition;
		static readonly bool[] s_Buttons = new bool[3];
		static readonly bool[] s_PrevButtons = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }

		public static bool GetMouseButton(int button) { return Valid(button) && s_Buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return Valid(button) && s_Buttons[button] && !s_PrevButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return Valid(button) && !s_Buttons[button] && s_PrevButtons[button]; }

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }

		static bool Valid(int button) { return button >= 0 && button < 3; }

		internal static void BeginFrame()
		{
			s_MousePosition = s_NextMousePosition;
			for (int i = 0; i < 3; i++)
			{
				s_PrevButtons[i] = s_Buttons[i];
				s_Buttons[i] = s_NextButtons[i];
			}
			s_Keys.Clear();
			s_Keys.UnionWith(s_NextKeys);
		}

		internal static void Reset()
		{
			s_NextMousePosition = s_MousePosition = Vector3.zero;
			for (int i = 0; i < 3; i++)
				s_NextButtons[i] = s_Buttons[i] = s_PrevButtons[i] = false;
			s_NextKeys.Clear();
			s_Keys.Clear();
		}
	}

	public static class Screen
	{
		static int s_Width = 1136;
		static int s_Height = 640;
		static int s_NextWidth = 1136;
		static int s_NextHeight = 640;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		// As in Unity, the new resolution takes effect at the end of the frame.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// fullscreen is ignored here; Unity also switches the full-screen mode.
			s_NextWidth = width;
			s_NextHeight = height;
		}

		internal static void EndFrame()
		{
			s_Width = s_NextWidth;
			s_Height = s_NextHeight;
		}

		internal static void Reset()
		{
			s_Width = s_NextWidth = 1136;
			s_Height = s_NextHeight = 640;
		}
	}

	public static class SystemInfo
	{
		internal static string s_DeviceModel = "PC";
		internal static int s_SystemMemorySize = 4096;

		/// <summary>
		/// A fixed value here, unlike Unity, which gives an identifier for each device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef01234567"; } }
		public static string deviceModel { get { return s_DeviceModel; } }
		public static int systemMemorySize { get { return s_SystemMemorySize; } }

		internal static void Reset()
		{
			s_DeviceModel = "PC";
			s_SystemMemorySize = 4096;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		static void Write(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
			Console.Out.Flush();
		}
	}

	public static class GUI
	{
		public static int depth { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		/// <summary>
		/// Draws nothing here; Unity draws these in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			// Plays nothing and returns at once; only the path is logged.
			Debug.Log("[Movie] " + path);
			return true;
		}
	}
}
