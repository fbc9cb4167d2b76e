/*
 * Connects the game's local state to a single cloud save slot, reacting to the login, load and
 * save events that CloudSaveManager raises and driving the loading label and scene change. To
 * save, it reads the value under each field of Strings.SaveKeyName, joins the values with the
 * #dt2# token, appends the database file as text after #DB#, and passes the whole string to
 * CloudSaveManager.Save. To load, it splits that string back apart, hands the database part to
 * GameDBDataManager and writes each value back by field position. mSaveLock blocks a new save
 * until SaveResulet reports the previous one.
 */
using System.Collections;
using System.Text;
using System.Reflection;
using UnityEngine;

public class CloudDataManager : Singleton<CloudDataManager>
{
	public GameObject PopupLogin;
	public GameObject spDataLoad;
	public UILabel mLabel_text;
	/// <summary>
	/// Set when a save starts and cleared only in SaveResulet, so a save requested while another is
	/// running is dropped, not queued.
	/// </summary>
	private bool mSaveLock = false;
	/// <summary>
	/// Set by the latest TryCloudSave call and read in SaveResulet to decide whether to show a
	/// toast.
	/// </summary>
	private bool mTostMes = false;
	/// <summary>
	/// Counts pending delay coroutines. Only the coroutine that brings it back to zero saves, so
	/// requests made close together collapse into one save.
	/// </summary>
	private int DelayNum = 0;
	/// <summary>
	/// Separator between saved values. A value containing it would split into extra parts on load
	/// and shift every later key.
	/// </summary>
	private const string dataToken2 = "#dt2#";
	/// <summary>
	/// Passed to getSecurityString as the default for a key, and skipped on load so that key keeps
	/// its local value.
	/// </summary>
	private const string nullStr = "#null#";

	private void OnEnable()
	{
		CloudSaveManager.ActionLogin += OnLogin;
		CloudSaveManager.ActionGameLoadSuccess += OnLoad;
		CloudSaveManager.ActionGameLoadFail += OnLoadFailed;
		CloudSaveManager.ActionGameLoadEmpty += OnEmptyData;
		CloudSaveManager.ActionGameSave += SaveResulet;
	}

	private void OnDisable()
	{
		CloudSaveManager.ActionLogin -= OnLogin;
		CloudSaveManager.ActionGameLoadSuccess -= OnLoad;
		CloudSaveManager.ActionGameLoadFail -= OnLoadFailed;
		CloudSaveManager.ActionGameLoadEmpty -= OnEmptyData;
		CloudSaveManager.ActionGameSave -= SaveResulet;
	}

	public void CloudLogin()
	{
		spDataLoad.SetActive(true);
		LoginCheck();
	}

	public void LoginCheck()
	{
		if (Singleton<CloudSaveManager>.Instance.IsLogin())
		{
			Singleton<SceneManager>.Instance.action(SCENE_ENUM.Cloud, "Main", null);
		}
		else
		{
			mLabel_text.text = Localization.Get("TEXT_NAME_7").Replace("\\n", "\n");
			Singleton<CloudSaveManager>.Instance.Login();
		}
	}

	private void OnLogin(bool result)
	{
		SceneBase.Instance.showLoading(false);
		if (result)
		{
			// With the START_APP flag set, a successful login goes straight to the main scene;
			// otherwise the cloud save is loaded first.
			if (Prefs.GetBool(Prefs.START_APP, false))
			{
				mLabel_text.text = Localization.Get("TEXT_NAME_8").Replace("\\n", "\n");
				Singleton<SceneManager>.Instance.action(SCENE_ENUM.Cloud, "Main", null);
			}
			else
			{
				mLabel_text.text = Localization.Get("TEXT_NAME_9").Replace("\\n", "\n");
				Singleton<CloudSaveManager>.Instance.Load();
			}
		}
		else
		{
			SceneBase.Instance.popupOk.popupAnimation(Localization.Get("TEXT_NAME_10"), Localization.Get("TEXT_NAME_11").Replace("\\n", "\n"), AppEnd);
		}
	}

	private void OnLoad(string stringData, string Description, long LastModifiedTimestamp)
	{
		Debug.Log("OnLoad");
		mLabel_text.text = Localization.Get("TEXT_NAME_14").Replace("\\n", "\n");
		StartCoroutine(SetCloudAllData(stringData));
	}

	private void OnLoadFailed()
	{
		Debug.Log("OnLoadFailed");
		SceneBase.Instance.popupOk.popupAnimation(Localization.Get("TEXT_NAME_12"), Localization.Get("TEXT_NAME_13").Replace("\\n", "\n"), AppEnd);
	}

	private void OnEmptyData()
	{
		Debug.LogError("OnEmptyData");
		spDataLoad.SetActive(false);
		Singleton<SceneManager>.Instance.action(SCENE_ENUM.Cloud, "Main", null);
	}

	public void TryCloudSave(bool TostMes = false)
	{
		if (Singleton<CloudSaveManager>.Instance.IsLogin())
		{
			mTostMes = TostMes;
			StartCoroutine(DelayForCloudSave(0.1f));
		}
	}

	/// <summary>
	/// Example: calls at 0, 0.05 and 0.08 s raise DelayNum to 3. The first two coroutines end with
	/// it at 2 and 1, and only the last, ending at 0.18 s, saves.
	/// </summary>
	private IEnumerator DelayForCloudSave(float waitTime)
	{
		DelayNum++;
		yield return new WaitForSeconds(waitTime);
		DelayNum--;
		if (DelayNum == 0)
		{
			CloudSaveAllData();
		}
	}

	private void CloudSaveAllData()
	{
		if (!mSaveLock)
		{
			StartCoroutine(GetCloudAllData());
		}
	}

	private IEnumerator GetCloudAllData()
	{
		SceneBase.Instance.showLoading(true);
		mSaveLock = true;
		StringBuilder sb = new StringBuilder();
		// The order GetFields returns sets the slot order, and SetCloudAllData relies on reading
		// the same order.
		FieldInfo[] _field = typeof(Strings.SaveKeyName).GetFields();
		Strings.SaveKeyName keys = new Strings.SaveKeyName();
		for (int i = 0; i < _field.Length; i++)
		{
			string keyName = _field[i].GetValue(keys).ToString();
			if (sb.Length > 0)
			{
				sb.Append(dataToken2);
			}
			sb.Append(Singleton<UserInfoManager>.Instance.getSecurityString(keyName, nullStr));
		}
		string path = string.Format("{0}/{1}", Application.persistentDataPath, "MyDataBase.bytes");
		// The database file is read whole and carried inside the text save, two bytes per char.
		byte[] dbData = System.IO.File.ReadAllBytes(path);
		string data = GetString(dbData);
		sb.Append("#DB#" + data);
		yield return new WaitForEndOfFrame();
		Singleton<CloudSaveManager>.Instance.Save(sb.ToString());
	}

	private IEnumerator SetCloudAllData(string dataStr)
	{
		if (dataStr.Length > 0)
		{
			mLabel_text.text = Localization.Get("TEXT_NAME_9").Replace("\\n", "\n");
			yield return new WaitForSeconds(0.3f);
			FieldInfo[] _field = typeof(Strings.SaveKeyName).GetFields();
			Strings.SaveKeyName keys = new Strings.SaveKeyName();
			// Index 1 is the database text after #DB#, and index 0 holds the joined key values.
			string[] _dbData = System.Text.RegularExpressions.Regex.Split(dataStr, "#DB#");
			byte[] bytes = GetBytes(_dbData[1]);
			Singleton<GameDBDataManager>.Instance.ByteArrayToDBData(bytes);
			string[] _codeList = System.Text.RegularExpressions.Regex.Split(_dbData[0], dataToken2);
			for (int i = 0; i < _codeList.Length; i++)
			{
				// Value i belongs to field i; keys are matched by position, not by name.
				string keyName = _field[i].GetValue(keys).ToString();
				if (_codeList[i] != nullStr)
				{
					Singleton<UserInfoManager>.Instance.setSecurityString(keyName, _codeList[i]);
				}
			}
			Singleton<UserInfoManager>.Instance.Save();
			mLabel_text.text = Localization.Get("TEXT_NAME_14").Replace("\\n", "\n");
			yield return new WaitForEndOfFrame();
			spDataLoad.SetActive(false);
			Singleton<SceneManager>.Instance.action(SCENE_ENUM.Cloud, "Main", null);
		}
		else
		{
			spDataLoad.SetActive(false);
			Singleton<SceneManager>.Instance.action(SCENE_ENUM.Cloud, "Main", null);
		}
	}

	/// <summary>
	/// Copies each UTF-16 char into two bytes in memory order, reversing GetString. For example, 3
	/// chars give 6 bytes.
	/// </summary>
	private static byte[] GetBytes(string str)
	{
		byte[] bytes = new byte[str.Length * 2];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	/// <summary>
	/// Packs the bytes two per char. An odd length such as 5 bytes gets 3 chars, and the last char
	/// holds one copied byte with its other byte zero.
	/// </summary>
	private static string GetString(byte[] bytes)
	{
		char[] _chars;
		if (bytes.Length % 2 != 0)
		{
			_chars = new char[bytes.Length / 2 + 1];
		}
		else
		{
			_chars = new char[bytes.Length / 2];
		}
		System.Buffer.BlockCopy(bytes, 0, _chars, 0, bytes.Length);
		return new string(_chars);
	}

	/// <summary>
	/// Clears the save lock before anything else so the next TryCloudSave can proceed whatever the
	/// result.
	/// </summary>
	public void SaveResulet(bool result)
	{
		SceneBase.Instance.showLoading(false);
		mSaveLock = false;
		if (mTostMes)
		{
			if (result)
			{
				SceneBase.Instance.showToast(Localization.Get("TEXT_NAME_17"));
			}
			else
			{
				SceneBase.Instance.showToast(Localization.Get("TEXT_NAME_19"));
			}
		}
	}

	public void AppEnd()
	{
		Application.Quit();
	}
}
