// Not Unity API: the stand-in's frame loop, doing the Unity player's part. Start resets the world and loads
// the first scene; each Step is one frame (Start, Update, Invoke, coroutines, LateUpdate, end of frame,
// destruction); Dump describes what would be on screen.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Game seconds a frame.</summary>
		public static float FrameStep = 0.05f;

		/// <summary>Set by Application.Quit; the run methods stop.</summary>
		public static bool QuitRequested;

		/// <summary>Text shown for a component in Dump (the NGUI stand-in sets it for UILabel); null for none.</summary>
		public static Func<Component, string> DescribeComponent;

		/// <summary>Destroys every object, clears coroutines, time, input, logs and caches, reads the settings
		/// (GAME_DATA_PATH, GAME_LANGUAGE, GAME_VERSION, GAME_SERVER) and loads the first scene.</summary>
		public static void Start(string firstScene = "Base")
		{
			World.Reset();
			Time.Reset();
			Input.Reset();
			Random.Reset();
			Resources.Reset();
			RenderTexture.active = null;
			Debug.Lines.Clear();
			Application.OpenedURLs.Clear();
			AndroidJavaClass.Calls.Clear();
			QuitRequested = false;
			Application.ReadSettings();
			WWW.Reset();
			PlayerPrefs.Load();
			Caching.Load();
			Application.LoadLevelAdditiveAsync(firstScene);
		}

		/// <summary>One frame.</summary>
		public static void Step() { World.Step(); }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		public static void RunFor(float gameSeconds)
		{
			double end = Time.sTime + gameSeconds;
			while (Time.sTime + 1e-6 < end && !QuitRequested) Step();
		}

		/// <summary>Runs frames until cond holds (checked before each frame); false if the game time ran out or
		/// the application quit first.</summary>
		public static bool RunUntil(Func<bool> cond, float maxGameSeconds = 120f)
		{
			double end = Time.sTime + maxGameSeconds;
			while (!cond())
			{
				if (QuitRequested || Time.sTime + 1e-6 >= end) return false;
				Step();
			}
			return true;
		}

		/// <summary>Sends OnApplicationPause(paused) to every script, as the app going to or leaving the background.</summary>
		public static void Pause(bool paused) { World.SendToAll("OnApplicationPause", paused, true); }

		/// <summary>The loaded scene roots and the tree of active objects, with their components and the text
		/// DescribeComponent gives for them.</summary>
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Scenes:");
			foreach (GameObject s in World.sScenes)
				if (!s.mDestroyed) sb.Append(' ').Append(s.name).Append(s.activeSelf ? "" : " (hidden)");
			sb.AppendLine();
			foreach (GameObject go in World.sObjects.ToArray())
				if (go.mTransform.mParent == null && go.activeInHierarchy) DumpTree(sb, go, 0);
			return sb.ToString();
		}

		static void DumpTree(StringBuilder sb, GameObject go, int depth)
		{
			sb.Append(' ', depth * 2).Append(go.name);
			List<string> parts = new List<string>();
			foreach (Component c in go.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				string text = null;
				if (DescribeComponent != null)
				{
					try { text = DescribeComponent(c); } catch (Exception) { }
				}
				parts.Add(text == null ? c.GetType().Name : c.GetType().Name + " \"" + text.Replace("\n", "\\n") + "\"");
			}
			if (parts.Count > 0) sb.Append(" [").Append(string.Join(", ", parts)).Append(']');
			sb.AppendLine();
			foreach (Transform t in go.mTransform.mChildren.ToArray())
				if (t.mGameObject.activeInHierarchy) DumpTree(sb, t.mGameObject, depth + 1);
		}
	}
}
