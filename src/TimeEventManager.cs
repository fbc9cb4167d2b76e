using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Asks the event server for this user's events while UserInfoManager's check-event flag is set
/// (SceneBase sets it on launch and resume). Each event is confirmed on the server first, so it is
/// not sent again, and then reported through OnHasEvent.
/// </summary>
public class TimeEventManager : SA.Common.Pattern.Singleton<TimeEventManager>
{
	public event Action<DataServerEvent> OnHasEvent;

	private bool mIsChecking;

	public void CheckEvent()
	{
		if (mIsChecking || !Singleton<UserInfoManager>.Instance.getCheckEvent())
			return;

		mIsChecking = true;
		StartCoroutine(checkEvent());
	}

	IEnumerator checkEvent()
	{
		string userId = Singleton<UserInfoManager>.Instance.getUserId();

		WWWForm form = new WWWForm();
		form.AddField(Strings.PARAM_EVENT_USERID, userId);
		form.AddField(Strings.PARAM_EVENT_PACKAGE, Strings.PAKAGE_NAME);
		WWW www = new WWW(Strings.URL_EVENT, form);
		yield return www;

		List<DataServerEvent> eventList = readEvents(www);
		if (eventList == null)
		{
			mIsChecking = false;
			yield break;
		}
		// Asked successfully: no new ask until the flag is set again.
		Singleton<UserInfoManager>.Instance.setCheckEvent(false);

		for (int i = 0; i < eventList.Count; i++)
		{
			DataServerEvent eventData = eventList[i];

			form = new WWWForm();
			form.AddField(Strings.PARAM_EVENT_USERID, userId);
			form.AddField(Strings.PARAM_EVENT_PACKAGE, Strings.PAKAGE_NAME);
			form.AddField(Strings.PARAM_EVENT_APPID, eventData.appId);
			form.AddField(Strings.PARAM_EVENT_ID, eventData.evtId);
			www = new WWW(Strings.URL_EVENT_CONF_ONE, form);
			yield return www;

			// An event that could not be confirmed is not given now; the server sends it again.
			if (readReply(www) == null)
				continue;

			if (OnHasEvent != null)
				OnHasEvent(eventData);
		}
		mIsChecking = false;
	}

	/// <summary>
	/// Gives the reply when its code is the success code, otherwise logs it and gives null.
	/// </summary>
	JSONObject readReply(WWW www)
	{
		if (www.error != null)
		{
			Debug.Log("www error:" + www.error);
			return null;
		}

		try
		{
			JSONObject json = new JSONObject(Regex.Unescape(www.text));
			JSONObject code = json.GetField(Strings.RETURN_CODE);
			int value;
			if (code != null && int.TryParse(code.str, out value) && value == (int)NetWork_script.MSGCODE.successed)
				return json;
		}
		catch (Exception e)
		{
			Debug.LogError("Event Failed Result:" + e.Message);
			return null;
		}
		Debug.Log("Event Failed Result:" + www.text);
		return null;
	}

	List<DataServerEvent> readEvents(WWW www)
	{
		JSONObject json = readReply(www);
		if (json == null)
			return null;

		try
		{
			List<DataServerEvent> eventList = new List<DataServerEvent>();
			JSONObject data = json.GetField("data");
			for (int i = 0; data != null && i < data.Count; i++)
			{
				DataServerEvent eventData = new DataServerEvent();
				eventData.evtId = data[i].GetField("evtId").str;
				eventData.evtName = data[i].GetField("evtName").str;
				eventData.appId = data[i].GetField("appId").str;

				JSONObject compList = data[i].GetField("compList");
				int count = compList != null ? compList.Count : 0;
				eventData.compList = new DataServerEvent.Reward[count];
				for (int j = 0; j < count; j++)
				{
					DataServerEvent.Reward reward = new DataServerEvent.Reward();
					reward.compIdx = (int)compList[j].GetField("compIdx").n;
					reward.compCnt = (int)compList[j].GetField("compCnt").n;
					JSONObject compDesc = compList[j].GetField("compDesc");
					reward.compDesc = compDesc != null ? compDesc.str : string.Empty;
					eventData.compList[j] = reward;
				}
				eventList.Add(eventData);
			}
			return eventList;
		}
		catch (Exception e)
		{
			Debug.LogError("Event Failed Result:" + e.Message);
			return null;
		}
	}
}
