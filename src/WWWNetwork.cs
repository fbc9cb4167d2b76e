/*
 * Singleton of network helpers. getServerTime requests the server-time endpoint and passes the
 * unescaped response text to a callback. GetJsonField reads one field from the first entry of an
 * Item array, and MSGCODE lists the server's result codes.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

using System.Collections;

public class WWWNetwork : Singleton<WWWNetwork>  {
  public static bool networkFlag = true;
  // 호출방식
  public delegate void PacketCallBack(string packet);
  public delegate void CALLBACK(string packet, string stageType, int stageNo, int totalCount);
  public delegate void CheckNicknameCallBack(string packet, string nickname);
  public delegate void ServerTimeCallBack(string packet);

	private string ServerURL = "http://billing.game-server.example//";

	public int MsgCode;
	public string Msg;
	
	public IEnumerator getServerTime(ServerTimeCallBack callback)
	{
		WWW www = new WWW(ServerURL + "GetServerTimer");
		yield return www;
		
		if (www.error != null) 
		{ 
			// On error the callback is never called.
			yield break;
		} 
		
		string resJson = Regex.Unescape(www.text);
		
		callback(resJson);
	}
	
	public string GetJsonField(JSONObject json, string field)
	{	
		string returnField = string.Empty;

		// A null JSON or missing Item array logs an error and returns an empty string.
		if (json == null || json["Item"] == null)
		{
			Debug.LogError("Faild Format Json:" + field);
			return string.Empty;
		}
		

		JSONObject jItem = json["Item"][0];
		
		if (jItem != null)
		{
			JSONObject jField = jItem.GetField(field);
			if (jField != null)
				returnField = jField.str;
		}
		
		// A missing first item or an empty field yields "0".
		if (string.IsNullOrEmpty(returnField))
			returnField = "0";

		return returnField;
  }

	
  /// <summary>
  /// Codes fall into ranges: 10000 for success, 1000x for request-level rejections, 20000 for an
  /// API error and 30001 for a database connection error.
  /// </summary>
  public enum MSGCODE
  {                       
    successed               = 10000,        // 정상처리
    exception_api           = 20000,        // API 오류
    disconnect_db           = 30001,        // DB 연결오류
    overlap_nickname        = 10001,        // 닉네임 중복
    non_user                = 10002,        // 등록된 사용자가 아님
    overlap_udid            = 10003,        // UDID(MAC Address) 중복
    non_user_no             = 10004,        // 잘못된 사용자
    non_rank_plan           = 10005,        // 등록된 방식이 LIFE 인데 현재 시간이 해당 방식이 아님
    non_rank_data           = 10006,        // 잘못된 Rank (Life or PlaySec)
  }
}
