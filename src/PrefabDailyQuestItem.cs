/*
 * One daily quest row. setData stores the DB record and its quest info. Refrsh runs on every
 * global refresh while the row is enabled, and it reloads the record by quest index before
 * redrawing. updateLayout picks one of three states: not complete (locked, button off), complete
 * but unclaimed (unlocked, button on), or claimed (button hidden, complete mark shown). onReward
 * pays by currency, saves the claimed flag, then fires the quest refresh and the global refresh.
 */
using UnityEngine;

public class PrefabDailyQuestItem : MonoBehaviour
{
	public UILabel mLabelTitle;
	public UILabel mLabelCount;
	public UILabel mLabelReward;
	public UISprite mSpriteIcon;
	public UISprite mSpriteRewardIcon;
	public UIProgressBar mProgressBarCount;
	public GameObject mLock;
	public GameObject mComplete;
	public UIButton mBtnReward;

	private DBDailyQuest			mQuestData;
	private DataDailyQuest			mQuestInfo;

	void OnEnable() {
		Singleton<EventManager>.Instance.refreshNotification += new EventManager.Notification(Refrsh);
	}
	
	void OnDisable() {
		Singleton<EventManager>.Instance.refreshNotification -= new EventManager.Notification(Refrsh);
	}

	public void setData(DBDailyQuest questData) {
		mQuestData = questData;
		mQuestInfo = Singleton<JsonDataManager>.Instance.getDailyQuestInfo(mQuestData.questIndex);
		
		updateLayout();
	}

	public void Refrsh() {
		mQuestData = Singleton<DBManager>.Instance.selectDailyQuest(mQuestData.questIndex);
		
		updateLayout();
	}

	public void updateLayout() {
		mLabelTitle.text = mQuestInfo.title;
		mLabelReward.text = mQuestInfo.reward_value.ToString();
		
		// Example: 7 done of 5 shows "5/5", so the label never goes past the goal.
		if (mQuestData.currentCount > mQuestInfo.count) {
			mLabelCount.text = string.Format("{0:D}/{1:D}", mQuestInfo.count, mQuestInfo.count);
		}else {
			mLabelCount.text = string.Format("{0:D}/{1:D}", mQuestData.currentCount, mQuestInfo.count);
		}
		
		
		mSpriteIcon.spriteName = mQuestInfo.icon;
		
		// Example: 2 of 5 gives 0.4, and the float casts keep the fraction.
		mProgressBarCount.value = (float)mQuestData.currentCount / (float)mQuestInfo.count;
		
		if (mQuestData.isComplete) {
			if (!mQuestData.isReward){
				mLock.SetActive(false);
				mBtnReward.enabled = true;
			}else{
				mBtnReward.gameObject.SetActive(false);
				mComplete.SetActive(true);
			}		
		}else{
			mLock.SetActive(true);
			mBtnReward.enabled = false;
		}
		
		// A currency other than gold or gem leaves the reward icon unchanged.
		switch(mQuestInfo.reward_currency){
			case Integers.CURRENCY_GOLD:
				mSpriteRewardIcon.spriteName = "iteam_p0_f_2";
				break;
			case Integers.CURRENCY_GEM:	
				mSpriteRewardIcon.spriteName = "iteam_p0_f_3";
				break;
		}	
	}
	
	public void onReward() {
		Singleton<AudioManager>.Instance.Play("e_1");
		
		switch(mQuestInfo.reward_currency){
			// Gold and gem each credit their own balance, play their own sound and show their own
			// toast.
			case Integers.CURRENCY_GOLD:
				Singleton<UserInfoManager>.Instance.addGold(mQuestInfo.reward_value);

				Singleton<AudioManager>.Instance.Play("e_4_1");
				string toastMsg = string.Format(Localization.Get("STRING_GET_GOLD", true), mQuestInfo.reward_value);
				SceneBase.Instance.showToast(toastMsg);
				break;
			case Integers.CURRENCY_GEM:
				Singleton<UserInfoManager>.Instance.addGem(mQuestInfo.reward_value);

				Singleton<AudioManager>.Instance.Play("e_4_2");
				string toastMsg2 = string.Format(Localization.Get("STRING_GET_GEM", true), mQuestInfo.reward_value);
				SceneBase.Instance.showToast(toastMsg2);
				break;
		}	
		
		mQuestData.isReward = true;
		// The claim is saved before the refresh, so the Refrsh reload reads isReward as true.
		Singleton<DBManager>.Instance.update(mQuestData);
	
		mBtnReward.gameObject.SetActive(false);
		mComplete.SetActive(true);
		
		Singleton<EventManager>.Instance.dailyQuestRefresh();
		Singleton<EventManager>.Instance.refresh();
	}
}
