/*
 * Keeps a clock based on server time. getServerTime fetches a time string and stores it together
 * with the local time at receipt. Now then adds the local time elapsed since that moment to the
 * server time. Before the first successful fetch, Now, Date and strNow work from default DateTime
 * fields. Returning from the background clears nothing until a new fetch succeeds, but pausing
 * sets isSuccess false.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class TimeManager : Singleton<TimeManager>
{
	bool mIsBackground;
	bool mIsSuccess;
	System.DateTime mServerTime;
	System.DateTime mLocalTime;

    public bool isSuccess
	{
		get{return mIsSuccess;}
	}
		
	public void startGetServerTime()
	{
		StartCoroutine(getServerTime());
	}

	public System.DateTime Date
	{
		get{
			System.DateTime now = this.Now;
			return new System.DateTime(now.Year,now.Month,now.Day);
		}
	}

	public System.DateTime Now
	{
		get{
			System.TimeSpan elapsed = System.DateTime.Now.Subtract (mLocalTime);

			return mServerTime.Add (elapsed);
		}
	}

    public string strNow
    {
        get{
            System.TimeSpan elapsed = System.DateTime.Now.Subtract (mLocalTime);

            System.DateTime now = mServerTime.Add (elapsed);
            return now.ToString("yyyy-MM-dd");
        }
    }

	void OnApplicationPause(bool pause){
		if (pause) {
			mIsBackground = true;
			mIsSuccess = false;
		} else {
			if(mIsBackground){
				StartCoroutine (getServerTime ());
			}
			mIsBackground = false;
		}
	}

	/// <summary>
	/// Waits until the OK popup is hidden, then requests the time. The response must hold
	/// Item[0].servertime in a form DateTime.Parse accepts.
	/// </summary>
	IEnumerator getServerTime(){

		//팝업창이 뜨면 접속하지 않고 기다린다.
		while (SceneBase.Instance.popupOk.gameObject.activeSelf) {
			yield return new WaitForEndOfFrame ();
		}

		WWW www = null;
		try{
			// 서버 시간 체크
			www = new WWW("http://billing.time-service.example/GetServerTimer");
			yield return www;

			if(www.error != null){
				Debug.Log("www error:" + www.error);
				yield break;
			}

			string responseText = Regex.Unescape(www.text);


			JSONObject json = new JSONObject(responseText);
			if(json == null){
				Debug.Log("Failed Result:" + responseText);
				yield break;
			}

			JSONObject jsonFirst = json["Item"][0];


			string strServerTime = jsonFirst["servertime"].str;
			mServerTime = System.DateTime.Parse(strServerTime);
			mLocalTime = System.DateTime.Now;


			mIsSuccess = true;
		}finally{
			if(www != null) www.Dispose();
			//스플래시 에서 시작하는 경우 혹시라도 실패시 재시도 해야 데이타 가져옴....
			if(mIsSuccess == false){
				SceneBase.Instance.popupOk.popupAnimation(string.Empty, 
				                                          Localization.Get("MENT_RETRY_INTERNET",true),
				                                          null);
				StartCoroutine (getServerTime ());
			}
		}
	}	
}
