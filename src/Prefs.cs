using UnityEngine;

/// <summary>
/// Plain device flags kept in PlayerPrefs, outside the cloud-saved keys of Strings.SaveKeyName.
/// </summary>
public static class Prefs {
	// Set after the first visit to Main; false means a fresh install.
	public const string START_APP = "start_app";
	// {0} package number, {1} server goods_version: the package was bought in that version.
	public const string PACKAGE_BUY = "package_buy_{0}_{1}";
	// {0} package index or "bonus"/"can", {1} date yyyy-MM-dd: "don't show today" was ticked.
	public const string PACKAGE_POPUP_OFF = "package_popup_off_{0}_{1}";

	public static bool GetBool(string key, bool defaultValue = false)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}
}
