/*
 * Event bonus popup. DataLoad flags the popup on SceneBase and shows it. It picks the TW or EN
 * image URL by language, works out the time left until the end date, then downloads the image and
 * sets the image and date together. onClick acts on the button name: buy opens the gem popup,
 * check toggles a "don't show today" mark, and x saves that mark for today before closing.
 * Resuming the app closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class popupEventBonus : Layer
{
	public UILabel Label_date;
	public UITexture sp_img;
	public GameObject ob_check;
	private bool popup_check = false;

	void Awake ()
	{
		isStatic = true;
	}
	
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////
	public override void onEndLayer()
	{
		onOk();
	}
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////

	public void DataLoad(BounusData bounusData) {
		SceneBase.Instance.PopupEventBonusOFF = true;
		gameObject.SetActive(true);
	
		string url = string.Empty;
		string day = string.Empty;
		if(SceneBase.LANGUAGE_TYPE  == "TW")
		{
			url  =  bounusData.image_url_TW;			
		}
		else
		{
			url  =  bounusData.image_url_EN;
		}
		System.DateTime dtNow = Singleton<TimeManager>.Instance.Now;
		// Convert.ToDateTime parses with the current culture and throws if the text cannot be
		// parsed.
		System.DateTime dtEnd = System.Convert.ToDateTime(bounusData.end_dt);
		if(dtEnd > dtNow)
		{
			System.TimeSpan restdate = dtEnd - dtNow;
			int days = restdate.Days;
			int hours = restdate.Hours;
			int minutes = restdate.Minutes;

			// Example: 1 day, 2 hours and 5 minutes left gives "01d 02h 05m". A past end date
			// leaves the text empty.
			day = string.Format("{0}d {1}h {2}m", days.ToString("D2"), hours.ToString("D2"), minutes.ToString("D2"));

		}

		if(url.Length > 0) 
		{
			StartCoroutine(loadImage(url,day));
		}

		
	}
	private IEnumerator loadImage(string imgUrl, string strsDate)
	{
	WWW www = new WWW(imgUrl);

	// The texture and the date label are set only after the download finishes. With no URL,
	// neither is set.
	yield return www;
			
	sp_img.mainTexture = www.texture;
	Label_date.text = strsDate;
	www.Dispose();
	}

	public void onClick(GameObject _button) {
		Singleton<AudioManager>.Instance.Play("e_1");

		if(_button.name.Equals("btn_buy"))
		{
			SceneBase.Instance.popupGold.popupGem();
			onOk();
		}
		else if(_button.name.Equals("btn_check"))
		{
			popup_check = !popup_check;
			ob_check.SetActive(popup_check);
			
		}
		else if(_button.name.Equals("btn_x"))
		{
			if(popup_check)
			{
				string today = Singleton<TimeManager>.Instance.Now.ToString("yyyy-MM-dd");
				
				string key = string.Format(Prefs.PACKAGE_POPUP_OFF, "bonus", today);
				
				Prefs.SetBool(key, true);
			}

			onOk();
		}
		
	}

	public void onOk() {
		Singleton<AudioManager>.Instance.Play("e_1");
		gameObject.SetActive(false);
	}
	
	void OnApplicationPause(bool pause) {
		if (!pause) onOk();
	}
	
}
