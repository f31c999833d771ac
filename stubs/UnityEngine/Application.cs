// Stand-in for Unity's Application (UnityEngine): paths (set by the host), platform, language,
// the one scene, and the log callbacks that Debug raises.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		// Raised for every Debug.Log/LogWarning/LogError and for exceptions in game code.
		public static event LogCallback logMessageReceived;

		// The game's data folder (Assets/); the host sets it.
		public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		// The save folder; the host sets it.
		public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Save");
		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "GameCache"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static int targetFrameRate { get; set; } = -1;

		// The runtime this stand-in is built against.
		public static string unityVersion { get { return "stand-in on .NET " + Environment.Version; } }

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		// From the machine's UI culture.
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ja": return SystemLanguage.Japanese;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// The host runs one scene.
		public static string loadedLevelName { get; set; } = "Main";
		public static int loadedLevel { get { return 0; } }
		public static int levelCount { get { return 1; } }

		// Quits at the end of this frame (OnApplicationQuit goes to every script, then
		// Engine.hasQuit is true and the host stops).
		public static void Quit()
		{
			Engine.quitRequested = true;
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			logMessageReceived += handler;
		}

		// Nothing is drawn, so there is no picture to take: the request is logged.
		public static void CaptureScreenshot(string filename)
		{
			Debug.Log("No display: screenshot " + filename + " not taken");
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null) handler(condition, stackTrace, type);
		}
	}
}
