// Stands in for Unity's device and player settings: Application, Screen, SystemInfo, Time, Input, Handheld, QualitySettings, GUIUtility, AndroidJava*, attributes.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		Android = 11
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		Indonesian = 20,
		Italian = 21,
		Korean = 23,
		Portuguese = 28,
		Spanish = 34,
		Turkish = 37,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}

	public static class Application
	{
		public static void Quit()
		{
			// Unlike Unity, where Quit ends the player, this only sets a flag for the engine loop
			// to read.
			EngineLoop.QuitRequested = true;
		}

		// The player's own cache, inside its data folder (as each app has its own on the device).
		public static string temporaryCachePath
		{
			get { return Folder(Path.Combine(persistentDataPath, "cache")); }
		}

		public static int targetFrameRate { get; set; }

		/// <summary>
		/// Always English here; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static string version { get { return "1.0.0"; } }

		// Setting UNITY_PERSISTENT_DATA_PATH, default ~/.unityplayer/persistent.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unityplayer", "persistent");
				return Folder(path);
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory; }
		}

		/// <summary>
		/// Always Android here, even in the editor or on a desktop, where Unity reports the real
		/// platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void OpenURL(string url)
		{
			// Only logs the address; Unity would open it in the device's browser.
			EngineLoop.Log?.Invoke("OpenURL " + url);
		}

		static string Folder(string path)
		{
			Directory.CreateDirectory(path);
			return path;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }

		public static int height { get { return 720; } }

		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		// The same on every run of this machine, as a device's id is.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public static class Time
	{
		public static float deltaTime { get { return EngineLoop.FrameTime; } }
	}

	public enum KeyCode
	{
		Backspace = 8,
		Escape = 27
	}

	// No keyboard: taps come as typed calls.
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			// Always false here, so Back and Escape handlers never fire from this call.
			return false;
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class AndroidJavaObject
	{
		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			// Calls no Java here and gives default(T), such as null or 0.
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
