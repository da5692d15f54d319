// Stand-in for Unity's platform services (Debug, Application, Screen, Time, Input, PlayerPrefs):
// the engine cannot be had here. The host (the example or a test) sets what a device would give.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception,
	}

	public static class Debug
	{
		public static bool isDebugBuild => true;

		public static void Log(object message) => Write(message, "", LogType.Log);
		public static void LogWarning(object message) => Write(message, "", LogType.Warning);
		public static void LogError(object message) => Write(message, "", LogType.Error);
		public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);

		private static void Write(object message, string stackTrace, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.LogCallback callback = Application.LogHandler;
			if (callback != null)
				callback(text, stackTrace ?? "", type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback LogHandler;
		private static string _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityScripts");

		/// <summary>Host-only: the URLs opened, in order.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>Settable by the host only; the folder is made on first read.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set => _persistentDataPath = value;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			OpenedUrls.Add(url);
		}

		public static void RegisterLogCallback(LogCallback handler) => LogHandler = handler;
	}

	/// <summary>Host-settable screen size in pixels.</summary>
	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	/// <summary>Advanced by MonoBehaviour.RunFrame; host-settable.</summary>
	public static class Time
	{
		public static float time;
		public static float unscaledTime;
		public static float deltaTime;
		public static int frameCount;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Host-settable touches of the current frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}

	/// <summary>
	/// Ints kept in memory, read from PlayerPrefs.txt in persistentDataPath on first use and written
	/// back by Save, one key=value a line.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> _values;

		private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		private static Dictionary<string, int> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int split = line.LastIndexOf('=');
							_values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
						}
					}
				}
				return _values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void Save() => File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
	}
}
