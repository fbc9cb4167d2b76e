/*
 * Shows the bonus mission progress and pays its gold reward. OnEnable subscribes updateLayout to
 * the daily quest notification and redraws at once, and OnDisable removes it, so only enabled
 * items react. onReward credits gold, shows a toast, lowers the stored bonus mission count and
 * fires a global refresh.
 */
using UnityEngine;

public class BonusQuestItem : MonoBehaviour
{
	public UILabel mLabelCount;
	public UILabel mLabelReward;
	public UIProgressBar mProgressBarCount;
	public GameObject mLock;
	public UIButton mBtnReward;

	void OnEnable ()
	{
		Singleton<EventManager>.Instance.dailyQuestNotification += new EventManager.Notification(updateLayout);
		
		updateLayout();
	}

	void OnDisable ()
	{
		// Removing a newly built delegate works because delegates compare equal by target and
		// method.
		Singleton<EventManager>.Instance.dailyQuestNotification -= new EventManager.Notification(updateLayout);
	}

	public void updateLayout(){
		int count = Singleton<UserInfoManager>.Instance.getBonusMisson();
		mLabelReward.text = Integers.BONUS_MISSION_REWARD.ToString();
		mLabelCount.text = string.Format("{0:D}/{1:D}", count, Integers.BONUS_MISSION_COUNT);
		// Example: 3 of 5 gives the label "3/5" and a bar value of 0.6. The float casts keep the
		// fraction instead of dividing to 0.
		mProgressBarCount.value = (float)count / (float)Integers.BONUS_MISSION_COUNT;
		
		if (count >= Integers.BONUS_MISSION_COUNT) {
			mLock.SetActive(false);
			mBtnReward.enabled = true;
		}else{
			mLock.SetActive(true);
			mBtnReward.enabled = false;
		}
	}

	public void onReward() {
		Singleton<AudioManager>.Instance.Play("e_1");
		
		Singleton<UserInfoManager>.Instance.addGold(Integers.BONUS_MISSION_REWARD);
		
		Singleton<AudioManager>.Instance.Play("e_4_1");
		string toastMsg = string.Format(Localization.Get("STRING_GET_GOLD", true), Integers.BONUS_MISSION_REWARD);
		SceneBase.Instance.showToast(toastMsg);
		
		Singleton<UserInfoManager>.Instance.minusBonusMission();
		Singleton<EventManager>.Instance.refresh();
	}
}
