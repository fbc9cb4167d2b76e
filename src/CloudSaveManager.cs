/*
 * Wraps the Google Play connection and saved-games plugin and republishes their results as static
 * events, which CloudDataManager subscribes to. Login, Logout, Save and Load only call the plugin
 * when the connection state suits them; otherwise they just log the state. Loading takes two
 * steps: first the list of available saves is fetched, then its first entry is loaded by title.
 * That ends in ActionGameLoadSuccess, ActionGameLoadFail or ActionGameLoadEmpty. Saving creates a
 * snapshot under one fixed name with the current local time as its description, and a one-shot
 * handler turns the result into ActionGameSave.
 */
using System;
using System.Collections;
using SA.Analytics.Google;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class CloudSaveManager : Singleton<CloudSaveManager>
{
	public Texture2D TextureIcon;
	/// <summary>
	/// Each event starts with an empty delegate, so raising it needs no null check even when
	/// nothing is subscribed.
	/// </summary>
	public static event Action<bool> ActionLogin = delegate
	{
	};

	public static event Action<string, string, long> ActionGameLoadSuccess = delegate
	{
	};

	public static event Action ActionGameLoadFail = delegate
	{
	};

	public static event Action ActionGameLoadEmpty = delegate
	{
	};

	public static event Action<bool> ActionGameSave = delegate
	{
	};

	private const string DATA_NAME = "NorthwindSaveFile";
	private const string DATE_TIME = "DateTime";
	private const string CURRENT_TICKS = "CurrentTicks";
	private const string DATA = "Data";

	private bool _isInit;
	private const bool LOG = true;

	public bool IsLogin()
	{
		Debug.Log("IsLogin");
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) return true;
		else return false;
	}

	public void Login()
	{
		Debug.Log("Login");
		if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayConnection.Instance.Connect();
		}
		else
		{
			Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State);
		}
	}

	public void Logout()
	{
		Debug.Log("Logout");
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayConnection.Instance.Disconnect();
		}
		else
		{
			Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State);
		}
	}

	public void Save(string saveData)
	{
		Debug.Log("Save DataLength : " + saveData.Length);
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			StartCoroutine(MakeScreenshotAndSaveGameData(saveData));
		}
		else
		{
			Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State);
		}
	}

	public void Load()
	{
		Debug.Log("Loading saved games..");
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			// Added for each load request and removed inside the handler, so each request receives
			// exactly one list callback.
			GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
			GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
		}
		else
		{
			Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State);
		}
	}

	private void OnEnable()
	{
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
	}

	private void OnDisable()
	{
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
	}

	private void OnPlayerDisconnected()
	{
		Debug.Log("OnPlayerDisconnected");
	}

	private void OnPlayerConnected()
	{
		Debug.Log("OnPlayerConnected");
	}

	private void OnConnectionResult(GooglePlayConnectionResult result)
	{
		// Login success is reported from the connection result, not from ActionPlayerConnected,
		// which only logs.
		ActionLogin(result.IsSuccess);
		Debug.Log("ConnectionResul:  " + result.code);
	}

	private void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		// Either success flag from the plugin result counts as a successful save.
		if (result.IsSucceeded || result.isSuccess)
		{
			ActionGameSave(true);
		}
		else
		{
			ActionGameSave(false);
		}
		Debug.Log("ActionGameSaveResult: " + result.Message);
	}

	private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
	{
		// Subscribed for the object's whole enabled lifetime, so every snapshot load the plugin
		// reports is forwarded, not only those this class requested.
		if (result.IsSucceeded)
		{
			ActionGameLoadSuccess(result.Snapshot.stringData, result.Snapshot.meta.Description, result.Snapshot.meta.LastModifiedTimestamp);
		}
		else
		{
			ActionGameLoadFail();
		}
		Debug.Log("ActionGameSaveLoaded: " + result.Message);
	}

	private void ActionAvailableGameSavesLoaded(GooglePlayResult res)
	{
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
		if (res.IsSucceeded)
		{
			if (GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
			{
				// Only the first listed save is loaded; any others are ignored.
				GP_SnapshotMeta savedGames = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
				GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(savedGames.Title);
			}
			else
			{
				ActionGameLoadEmpty();
			}
		}
		else
		{
			ActionGameLoadFail();
		}
	}

	private void ActionConflict(GP_SnapshotConflict result)
	{
		Debug.Log("Conflict Detected: ");

		GP_Snapshot local = result.Snapshot;
		GP_Snapshot remote = result.ConflictingSnapshot;

		//resolver that always chooses the most recently modified snapshot
		GP_Snapshot mostRecent = local;
		// Example: a local timestamp of 100 and a remote one of 200 keep the remote snapshot. On
		// equal timestamps the local one is kept.
		if (local.meta.LastModifiedTimestamp < remote.meta.LastModifiedTimestamp)
		{
			mostRecent = remote;
		}
		result.Resolve(mostRecent);
	}

	private IEnumerator MakeScreenshotAndSaveGameData(string saveData)
	{
		// Waits for the end of the frame before creating the snapshot. TextureIcon is passed as
		// the snapshot image.
		yield return new WaitForEndOfFrame();
		// Uses local time. The formatted string becomes the snapshot description and the ticks its
		// timestamp argument.
		string dateTime = DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
		long currentTime = DateTime.Now.Ticks;

		// Subscribed just before each request and removed by ActionGameSaveResult when the result
		// arrives.
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(DATA_NAME, dateTime, TextureIcon, saveData, currentTime);
	}

	public string AccountName()
	{
		return GooglePlayManager.Instance.currentAccount;
	}
}
