// Stand-in for UnityEngine.Input: nothing is pressed unless a test queues a key (Input.QueueKeyDown, not
// Unity API), which is down for the next frame, or a tap (Input.QueueTap, not Unity API): the button is down
// on the next frame, over the tapped object (Physics2D hits it), and up on the frame after. The mouse stays
// at the middle of the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly List<KeyCode> sQueued = new List<KeyCode>();
		static readonly List<KeyCode> sDown = new List<KeyCode>();

		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }

		/// <summary>Not Unity API: GetKeyDown(key) is true during the next frame.</summary>
		public static void QueueKeyDown(KeyCode key) { sQueued.Add(key); }

		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }

		public static bool GetKeyDown(string name)
		{
			foreach (KeyCode k in sDown)
				if (string.Equals(k.ToString(), name, StringComparison.OrdinalIgnoreCase)) return true;
			return false;
		}

		static GameObject sTapQueued;
		static bool sUp;

		/// <summary>The object under a tap during its frame (hit by Physics2D), else null.</summary>
		internal static GameObject Tapped { get; private set; }

		/// <summary>Not Unity API: a tap on target (it needs its Collider2D, as the prefab has).</summary>
		public static void QueueTap(GameObject target) { sTapQueued = target; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && Tapped != null; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && sUp; }

		internal static void Reset() { sQueued.Clear(); sDown.Clear(); sTapQueued = null; Tapped = null; sUp = false; }

		internal static void BeginFrame()
		{
			sDown.Clear();
			sDown.AddRange(sQueued);
			sQueued.Clear();
			sUp = Tapped != null;
			Tapped = sTapQueued;
			sTapQueued = null;
		}
	}

	public enum KeyCode { None = 0, Escape = 27, K = 107 }
}
