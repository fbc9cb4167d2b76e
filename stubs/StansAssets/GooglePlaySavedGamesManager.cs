// Stand-in for Stan's Assets' GooglePlaySavedGamesManager (Google Play Games saved games) with
// GooglePlayResult, GP_SpanshotLoadResult, GP_Snapshot, GP_SnapshotMeta and GP_SnapshotConflict.
// The "cloud" is a folder on this machine: each snapshot is the file
// `Application.persistentDataPath/snapshots/<name>.json`, a JSON object
// {"Title", "Description", "LastModifiedTimestamp" (Unix ms), "Data"}, where Data is the snapshot's
// string as Base64 of its UTF-16LE code units (the game packs raw database bytes into that string,
// so it is not always valid text). A test may copy that folder into a fresh data path to play a
// reinstall. Work is done at once; the answer event is raised on the next frame. Without a
// Google Play connection every call answers with a failure. ActionConflict is never raised (one
// device, no conflicts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };

	private readonly List<GP_SnapshotMeta> availableGameSaves = new List<GP_SnapshotMeta>();

	public List<GP_SnapshotMeta> AvailableGameSaves
	{
		get { return availableGameSaves; }
	}

	private static string Folder
	{
		get { return Path.Combine(Application.persistentDataPath, "snapshots"); }
	}

	private static bool Connected
	{
		get { return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED; }
	}

	/// <summary>Fills AvailableGameSaves from the snapshot folder (by title), then raises ActionAvailableGameSavesLoaded.</summary>
	public void LoadAvailableSavedGames()
	{
		Debug.Log("GooglePlaySavedGamesManager LoadAvailableSavedGames");
		bool ok = Connected;
		availableGameSaves.Clear();
		if (ok && Directory.Exists(Folder))
		{
			string[] files = Directory.GetFiles(Folder, "*.json");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				availableGameSaves.Add(Read(file).meta);
			}
		}
		GooglePlayResult result = new GooglePlayResult(ok, ok ? "OK" : "Not connected");
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<GooglePlayResult> h in PluginAnswers.Live(ActionAvailableGameSavesLoaded)) h(result);
		});
	}

	/// <summary>Reads the named snapshot and raises ActionGameSaveLoaded with it (a failure when there is none).</summary>
	public void LoadSpanshotByName(string name)
	{
		Debug.Log("GooglePlaySavedGamesManager LoadSpanshotByName: " + name);
		string file = FileOf(name);
		GP_SpanshotLoadResult result;
		if (Connected && File.Exists(file))
		{
			result = new GP_SpanshotLoadResult(true, "OK", Read(file));
		}
		else
		{
			result = new GP_SpanshotLoadResult(false, Connected ? "Snapshot not found: " + name : "Not connected", null);
		}
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<GP_SpanshotLoadResult> h in PluginAnswers.Live(ActionGameSaveLoaded)) h(result);
		});
	}

	/// <summary>Writes (or overwrites) the named snapshot and raises ActionGameSaveResult. The cover image and played time are not kept.</summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long PlayedTime)
	{
		Debug.Log("GooglePlaySavedGamesManager CreateNewSnapshot: " + name + " (" + spanshotData.Length + " chars)");
		GP_SpanshotLoadResult result;
		if (Connected)
		{
			GP_Snapshot snapshot = new GP_Snapshot(new GP_SnapshotMeta(name, description, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()), spanshotData);
			Write(snapshot);
			result = new GP_SpanshotLoadResult(true, "OK", snapshot);
		}
		else
		{
			result = new GP_SpanshotLoadResult(false, "Not connected", null);
		}
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<GP_SpanshotLoadResult> h in PluginAnswers.Live(ActionGameSaveResult)) h(result);
		});
	}

	private static string FileOf(string name)
	{
		return Path.Combine(Folder, name + ".json");
	}

	internal static void Write(GP_Snapshot snapshot)
	{
		Directory.CreateDirectory(Folder);
		Dictionary<string, object> file = new Dictionary<string, object>();
		file["Title"] = snapshot.meta.Title;
		file["Description"] = snapshot.meta.Description;
		file["LastModifiedTimestamp"] = snapshot.meta.LastModifiedTimestamp;
		file["Data"] = Convert.ToBase64String(MemoryMarshal.AsBytes((snapshot.stringData ?? "").AsSpan()));
		File.WriteAllText(FileOf(snapshot.meta.Title), JsonSerializer.Serialize(file));
	}

	private static GP_Snapshot Read(string path)
	{
		using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
		{
			JsonElement root = document.RootElement;
			byte[] bytes = Convert.FromBase64String(root.GetProperty("Data").GetString());
			string data = new string(MemoryMarshal.Cast<byte, char>(bytes));
			GP_SnapshotMeta meta = new GP_SnapshotMeta(root.GetProperty("Title").GetString(),
				root.GetProperty("Description").GetString(), root.GetProperty("LastModifiedTimestamp").GetInt64());
			return new GP_Snapshot(meta, data);
		}
	}
}

public class GooglePlayResult : Result
{
	private readonly string message;

	public GooglePlayResult(bool succeeded, string message) : base(succeeded)
	{
		this.message = message;
	}

	public bool isSuccess
	{
		get { return IsSucceeded; }
	}

	public string Message
	{
		get { return message; }
	}
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	private readonly GP_Snapshot snapshot;

	public GP_SpanshotLoadResult(bool succeeded, string message, GP_Snapshot snapshot) : base(succeeded, message)
	{
		this.snapshot = snapshot;
	}

	public GP_Snapshot Snapshot
	{
		get { return snapshot; }
	}
}

public class GP_SnapshotMeta
{
	public string Title;
	public string Description;
	public long LastModifiedTimestamp;

	public GP_SnapshotMeta(string title, string description, long lastModifiedTimestamp)
	{
		Title = title;
		Description = description;
		LastModifiedTimestamp = lastModifiedTimestamp;
	}
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta;
	public string stringData;

	public GP_Snapshot(GP_SnapshotMeta meta, string stringData)
	{
		this.meta = meta;
		this.stringData = stringData;
	}
}

public class GP_SnapshotConflict
{
	private readonly GP_Snapshot snapshot;
	private readonly GP_Snapshot conflictingSnapshot;

	public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
	{
		this.snapshot = snapshot;
		this.conflictingSnapshot = conflictingSnapshot;
	}

	public GP_Snapshot Snapshot
	{
		get { return snapshot; }
	}

	public GP_Snapshot ConflictingSnapshot
	{
		get { return conflictingSnapshot; }
	}

	/// <summary>Keeps the chosen snapshot in the snapshot folder.</summary>
	public void Resolve(GP_Snapshot chosen)
	{
		Debug.Log("GP_SnapshotConflict Resolve: " + chosen.meta.Title);
		GooglePlaySavedGamesManager.Write(chosen);
	}
}
