// Stand-in for UnityEngine.Application: settings from environment variables read at Player.Start
// (GAME_DATA_PATH, GAME_LANGUAGE, GAME_VERSION), scene loading by name, OpenURL logged and kept in
// Application.OpenedURLs (not Unity API), Quit logged and ending the player's loop.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string sDataPath;
		static SystemLanguage sLanguage = SystemLanguage.English;
		static string sVersion = "1.0";

		/// <summary>Not Unity API: every URL given to OpenURL since Player.Start.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string persistentDataPath
		{
			get
			{
				if (sDataPath == null) ReadSettings();
				return sDataPath;
			}
		}

		public static SystemLanguage systemLanguage { get { return sLanguage; } }

		public static string version { get { return sVersion; } }

		public static int targetFrameRate { get; set; }

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Player.QuitRequested = true;
		}

		/// <summary>Makes the root GameObject `name` holding the component class "Scene" + name.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return World.LoadScene(levelName); }

		internal static void ReadSettings()
		{
			string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
			Directory.CreateDirectory(path);
			sDataPath = path;
			string lang = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
			if (string.IsNullOrEmpty(lang) || !Enum.TryParse(lang, true, out sLanguage)) sLanguage = SystemLanguage.English;
			string version = Environment.GetEnvironmentVariable("GAME_VERSION");
			sVersion = string.IsNullOrEmpty(version) ? "1.0" : version;
			targetFrameRate = -1;
		}
	}

	public enum SystemLanguage
	{
		English, ChineseTraditional
	}

	/// <summary>A scene load; the stand-in makes the scene at once (Awake, OnEnable), and it is done from the next
	/// frame on, after the scene's Start, as Unity finishes an async load in a later frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int mDoneFrame;

		public bool isDone { get { return Time.frameCount >= mDoneFrame; } }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }

		public static int height { get { return 1280; } }

		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Stand-in for Unity 5's SceneManager: unloading destroys the scene's root GameObject.</summary>
	public static class SceneManager
	{
		public static bool UnloadScene(string sceneName) { return World.UnloadScene(sceneName); }
	}
}

namespace UnityEngine.UI
{
	// The scripts import this namespace without using a type from it.
	internal static class NamespaceHolder { }
}
