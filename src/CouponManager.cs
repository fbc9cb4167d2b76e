using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// Redeems a coupon code on the coupon server. The first redemption asks the server for a coupon
/// user id and keeps it in UserInfoManager; then the code is checked, used and the use confirmed.
/// Success is reported through OnReward with the coupon's rewards, any failure through OnFailed
/// with the server's code and desc (an empty code for a network error).
/// </summary>
public class CouponManager : SA.Common.Pattern.Singleton<CouponManager>
{
	public event Action<CouponServerData.Reward[]> OnReward;
	public event Action<string, string> OnFailed;

	private const string CERT_OK = "Y";

	public void CouponCheck(string couponNumber)
	{
		StartCoroutine(couponProcess(couponNumber.Trim()));
	}

	IEnumerator couponProcess(string couponNumber)
	{
		string code, desc;
		JSONObject json;
		WWW www;

		string userId = Singleton<UserInfoManager>.Instance.getCouponUserId();
		if (string.IsNullOrEmpty(userId))
		{
			www = post(Strings.URL_GENERATEUSER, null, null, null);
			yield return www;
			json = readReply(www, out code, out desc);
			if (json == null || json.GetField(Strings.PARAM_USERID) == null)
			{
				failed(code, desc);
				yield break;
			}
			userId = json.GetField(Strings.PARAM_USERID).str;
			Singleton<UserInfoManager>.Instance.setCouponUserId(userId);
		}

		// 쿠폰 확인: the reply lists the rewards.
		www = post(Strings.URL_CHECKCOUPON, userId, couponNumber, null);
		yield return www;
		json = readReply(www, out code, out desc);
		if (json == null)
		{
			failed(code, desc);
			yield break;
		}
		CouponServerData.Reward[] rewards = readRewards(json.GetField("compList"));

		// 쿠폰 사용: from here the code counts as used by this user.
		www = post(Strings.URL_USECOUPON, userId, couponNumber, null);
		yield return www;
		json = readReply(www, out code, out desc);
		if (json == null)
		{
			failed(code, desc);
			yield break;
		}

		// The use is already recorded, so a failed confirmation is only logged and the rewards
		// are still given.
		www = post(Strings.URL_USECOUPON_CONF, userId, couponNumber, CERT_OK);
		yield return www;
		json = readReply(www, out code, out desc);
		if (json == null)
		{
			Debug.LogWarning("Coupon confirm failed:" + code + " " + desc);
		}

		if (OnReward != null)
		{
			OnReward(rewards);
		}
	}

	WWW post(string url, string userId, string couponNumber, string certFlag)
	{
		WWWForm form = new WWWForm();
		form.AddField(Strings.PARAM_PACKAGENM, Strings.PAKAGE_NAME);
		if (userId != null)
			form.AddField(Strings.PARAM_USERID, userId);
		if (couponNumber != null)
			form.AddField(Strings.PARAM_COUPONNUM, couponNumber);
		if (certFlag != null)
			form.AddField(Strings.PARAM_CERTFLAG, certFlag);
		return new WWW(url, form);
	}

	/// <summary>
	/// Gives the reply when its code is the success code; otherwise null, with code and desc
	/// telling why.
	/// </summary>
	JSONObject readReply(WWW www, out string code, out string desc)
	{
		code = string.Empty;
		desc = string.Empty;
		if (www.error != null)
		{
			desc = www.error;
			Debug.Log("www error:" + www.error);
			return null;
		}

		try
		{
			JSONObject json = new JSONObject(Regex.Unescape(www.text));
			JSONObject field = json.GetField(Strings.RETURN_CODE);
			if (field == null)
			{
				desc = www.text;
				return null;
			}
			code = field.str;
			field = json.GetField(Strings.RETURN_DESC);
			desc = field != null ? field.str : string.Empty;

			int value;
			if (int.TryParse(code, out value) && value == (int)NetWork_script.MSGCODE.successed)
				return json;
		}
		catch (Exception e)
		{
			desc = e.Message;
		}
		Debug.Log("Coupon Failed Result:" + code + " " + desc);
		return null;
	}

	CouponServerData.Reward[] readRewards(JSONObject list)
	{
		if (list == null)
			return new CouponServerData.Reward[0];

		CouponServerData.Reward[] rewards = new CouponServerData.Reward[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			rewards[i] = new CouponServerData.Reward();
			rewards[i].compIdx = (int)list[i].GetField("compIdx").n;
			rewards[i].compCnt = (int)list[i].GetField("compCnt").n;
		}
		return rewards;
	}

	void failed(string code, string desc)
	{
		if (OnFailed != null)
		{
			OnFailed(code, desc);
		}
	}
}
