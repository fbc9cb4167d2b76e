// Stand-in for NGUI's Localization: reads the localization text (Resources "Localization", a CSV
// whose first line is `KEY,EN,TW`) and answers Get(key) for the current language; a key with no
// entry comes back as it is.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string mLanguage = "EN";
	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;

	public static string language
	{
		get { return mLanguage; }
		set { mLanguage = value; }
	}

	public static string Get(string key)
	{
		return Get(key, true);
	}

	public static string Get(string key, bool warnIfMissing)
	{
		if (key == null) return null;
		if (mDictionary == null && !Load()) return key;

		int column = System.Array.IndexOf(mLanguages, mLanguage);
		string[] values;
		if (column < 0 || !mDictionary.TryGetValue(key, out values)) return key;
		if (column >= values.Length || string.IsNullOrEmpty(values[column])) return key;
		return values[column];
	}

	static bool Load()
	{
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return false;

		List<List<string>> rows = ReadCsv(asset.text);
		if (rows.Count == 0) return false;

		// Column 0 is KEY; language i is at index i of each row's value array.
		List<string> header = rows[0];
		Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
			dict[row[0]] = row.ToArray();
		}
		mLanguages = header.ToArray();
		mDictionary = dict;
		return true;
	}

	/// <summary>Splits CSV text into rows of fields; a quoted field may hold commas, newlines and "" for a quote.</summary>
	static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool any = false;

		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; any = true; }
			else if (c == '\r') { }
			else if (c == '\n')
			{
				if (any || field.Length > 0) row.Add(field.ToString());
				if (row.Count > 0) rows.Add(row);
				row = new List<string>();
				field.Length = 0;
				any = false;
			}
			else { field.Append(c); any = true; }
		}
		if (any || field.Length > 0) row.Add(field.ToString());
		if (row.Count > 0) rows.Add(row);
		return rows;
	}
}
