// Stand-in for UTNotifications' Manager (local notifications): nothing is shown; scheduled and
// cancelled notifications are recorded on the live Manager for tests to read:
// `Manager.Instance.Scheduled` (id -> (Seconds, Title, Text), an entry is removed when that id is
// cancelled) and `Manager.Instance.Cancelled` (ids in call order). Calls are logged. Whether
// notifications are enabled is kept in PlayerPrefs ("UTNotifications.Enabled"), on by default.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class Manager : MonoBehaviour
	{
		private const string EnabledKey = "UTNotifications.Enabled";
		private static Manager instance;

		public readonly Dictionary<int, (int Seconds, string Title, string Text)> Scheduled = new Dictionary<int, (int Seconds, string Title, string Text)>();
		public readonly List<int> Cancelled = new List<int>();

		public static Manager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("UTNotificationsManager").AddComponent<Manager>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
		{
			Debug.Log("UTNotifications Initialize");
			return true;
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
		{
			Debug.Log(string.Format("UTNotifications ScheduleNotification {0} in {1}s: {2} / {3}", id, triggerInSeconds, title, text));
			Scheduled[id] = (triggerInSeconds, title, text);
		}

		public void CancelNotification(int id)
		{
			Debug.Log("UTNotifications CancelNotification " + id);
			Scheduled.Remove(id);
			Cancelled.Add(id);
		}

		public bool NotificationsEnabled()
		{
			return PlayerPrefs.GetInt(EnabledKey, 1) != 0;
		}

		public void SetNotificationsEnabled(bool enabled)
		{
			Debug.Log("UTNotifications SetNotificationsEnabled " + enabled);
			PlayerPrefs.SetInt(EnabledKey, enabled ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
