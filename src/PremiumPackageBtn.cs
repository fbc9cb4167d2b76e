/*
 * Shows the time left on a premium package as an hours-and-minutes countdown, and while the offer
 * runs it opens the purchase popup for one of four package buttons. SetPremiumDate sets the
 * remaining time and starts the timer, Update lowers it one minute at a time, and onClick is
 * ignored once the timer has stopped.
 */
using UnityEngine;

public class PremiumPackageBtn : MonoBehaviour {
	public UILabel Label_date;

	int timeCalHour;
	int timeCalMinute;

	float TimeDel;
	bool Timer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Timer) {
			// The counter must pass 59 seconds before a minute is taken off, and then it resets to
			// zero, dropping any leftover fraction.
			TimeDel += Time.deltaTime * 1;
			
			if (TimeDel > 59) {
				// Borrows an hour only when minutes are already zero, so 01h 01m goes to 01h 00m
				// and then to 00h 59m.
				if (timeCalMinute>0) {
					timeCalMinute -= 1;
				}
				else if (timeCalHour>0) {
					timeCalHour -= 1;
					timeCalMinute = 59;
				}
				
				Label_date.text = string.Format("{0}h {1}m", timeCalHour.ToString("D2"), timeCalMinute.ToString("D2"));
				
				// Reaching 00h 00m stops the countdown, which also makes onClick do nothing.
				if (timeCalHour<=0 && timeCalMinute<=0) {
					Timer = false;
				}
				
				TimeDel = 0;
			}
		}
	}
	
	public void SetPremiumDate(PackageData packageData){
		
		System.DateTime dt_hz = Singleton<TimeManager>.Instance.Now;
		System.DateTime dt_end = System.Convert.ToDateTime(packageData.end_dt);
		
		if (dt_end > dt_hz) {
			System.TimeSpan dt_Subt = dt_end - dt_hz;
			
			// Truncating TotalHours keeps whole days in the hour count, Minutes is the leftover
			// minute part, and seconds are dropped; for 1 day 3 h 20 m 45 s this gives 27h 20m.
			timeCalHour = (int)dt_Subt.TotalHours;
			timeCalMinute = dt_Subt.Minutes;
			
			// D2 pads to at least two digits, so 5 shows as 05 and 27 as 27.
			Label_date.text = string.Format("{0}h {1}m"
			                                , timeCalHour.ToString("D2")
			                                , timeCalMinute.ToString("D2"));
			Timer = true;
		}else{
			Timer = false;
			
			Label_date.text = "00h 00m";
		}
	}

	public void onClick(GameObject _button){
		
		if (!Timer)	return;
		
		PackageData packageData = Singleton<NetWork_script>.Instance.getPackageData ();
		string str_buyCheck = string.Empty;
		
		if (_button.name.Equals("btn_premium_1")) {
			// The key combines the slot number with the package's goods_version, so a purchase
			// flag only counts for that same version.
			str_buyCheck = string.Format (Prefs.PACKAGE_BUY, "1", packageData.goods_version);
		} else if (_button.name.Equals("btn_premium_2")) {
			str_buyCheck = string.Format (Prefs.PACKAGE_BUY, "2", packageData.goods_version);
		} else if (_button.name.Equals("btn_premium_3")) {
			str_buyCheck = string.Format (Prefs.PACKAGE_BUY, "3", packageData.goods_version);
		} else if (_button.name.Equals("btn_premium_4")) {
			str_buyCheck = string.Format (Prefs.PACKAGE_BUY, "4", packageData.goods_version);
		}
		
		if (Prefs.GetBool(str_buyCheck)) {
			
			SceneBase.Instance.showToast(Localization.Get("INAPP_BUY_MENT"));
			return;
		}
		
		GameObject ob_Popup;
		GameObject ob_bg;
		
		// Each popup child has the same name as its button, so the button name picks which package
		// panel opens.
		ob_Popup = SceneBase.Instance.popupEventPackage.transform.Find (_button.name).gameObject;
		ob_bg = SceneBase.Instance.popupEventPackage.transform.Find ("sprite_bg").gameObject;
		
		ob_Popup.SetActive (true);
		ob_bg.SetActive (true);
	}
}
