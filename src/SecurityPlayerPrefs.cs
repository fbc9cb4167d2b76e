using UnityEngine;

/// <summary>
/// The player's saved state, over PlayerPrefs. Long has no PlayerPrefs type, so it is kept as a string.
/// </summary>
public static class SecurityPlayerPrefs {
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static long GetLong(string key, long defaultValue)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, ""), out value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
