/*
 * Shows the whole days left until the every-day end time, and hides the button when that value is
 * empty or the time has passed.
 */
using UnityEngine;

public class ButtonGemEvent : MonoBehaviour {
	public UILabel mLabelText;
	
	void checkEvent() {
		string val = Singleton<UserInfoManager>.Instance.getEveryDayEndTime();
		if (!string.Empty.Equals(val)) {
			System.DateTime time = System.DateTime.Parse(val);
			System.TimeSpan span = time.Subtract(Singleton<TimeManager>.Instance.Date);
			
			if (span.TotalDays > 0) {
				// The count is truncated: 2.7 days left shows 2.
				mLabelText.text = "" + (int)span.TotalDays;
				gameObject.SetActive(true);
			} else {
				gameObject.SetActive(false);
			}
		} else {
			gameObject.SetActive(false);
		}
	}
	
	void OnEnable() {
		checkEvent();
	}
	
	void OnDisable() {
	}
}
