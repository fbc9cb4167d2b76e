// Stand-in for UnityEngine.PlayerPrefs: int/string values kept in <persistentDataPath>/prefs.json,
// read at Player.Start and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		internal static void Load()
		{
			sValues = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				sValues = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? sValues;
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (sValues == null) Load();
				return sValues;
			}
		}

		static string Get(string key, char kind)
		{
			return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
		}

		static void Set(string key, char kind, string value)
		{
			Values[key] = kind + ":" + value;
			// Every change is written to disk at once here; Unity writes PlayerPrefs on Save or
			// when the application quits.
			Save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
