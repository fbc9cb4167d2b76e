using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's saved state, over PlayerPrefs. Every value is kept as a string, so a key can be read
/// back as a string whatever its type (the cloud save packs and restores them so).
/// </summary>
public static class SecurityPlayerPrefs {
	public static int GetInt(string key, int defaultValue)
	{
		int value;
		return int.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value;
		return float.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static long GetLong(string key, long defaultValue)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
