// Stand-in of Unity's runtime services: Time, Input, Debug, Application, PlayerPrefs, Handheld, WWW.
// What a player would see or hear is printed as one line (Host.Print); PlayerPrefs live in a file under
// Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Host.FrameStep;
	}

	public enum KeyCode { None, Escape }

	public struct Touch { }

	/// <summary>Set by the host each frame: the pointer, its button, the accelerometer and keys.</summary>
	public static class Input
	{
		static bool pressed, wasPressed;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);

		public static void SetPressed(bool down) { pressed = down; }
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void BeginFrame() { }
		internal static void EndFrame() { wasPressed = pressed; keysDown.Clear(); }
		internal static void Clear()
		{
			pressed = wasPressed = false;
			keysDown.Clear();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0, 0, -1);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print("[log] " + message); }
		public static void LogError(object message) { Host.Print("[error] " + message); }
	}

	public enum SystemLanguage { English, Japanese }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		static string dataPath;
		/// <summary>
		/// Only stored in this stub. Unity also uses the value to cap the frame rate.
		/// </summary>
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Always LinuxPlayer in this stub, while Unity reports the platform the player runs on, so
		/// Android and iPhone branches never run here.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
		}
		/// <summary>The folder of the save files: GAME_DATA_PATH, else "savedata" beside the program; a test sets its own.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "savedata");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}
		public static void OpenURL(string url) { Host.Print("[url] " + url); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Host.Print("[vibrate]"); }
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Read()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}
		public static bool HasKey(string key) { return Read().ContainsKey(key); }
		public static string GetString(string key) { return Read().TryGetValue(key, out string v) ? v : ""; }
		public static int GetInt(string key, int defaultValue = 0) { return Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static void SetString(string key, string value)
		{
			var all = Read();
			all[key] = value;
			// Each set rewrites the whole file at once, while Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
		}
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
	}
}
