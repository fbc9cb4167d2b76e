/*
 * Shows the video ad mission: how many ads were watched today against the daily limit, how many
 * rewards are pending, and one button that either claims a reward or plays an ad. updateLayout
 * runs on enable and on every dailyQuestNotification while enabled. onReward acts on the same two
 * saved counters.
 */
using UnityEngine;

public class VideoQuestItem : MonoBehaviour {
	public UILabel mLabelCount;		// 남은 수
	public UILabel mLabelReward;	// 보상
	public UILabel mLabelTitle;		// 타이틀
	public UILabel mLabelText;		// 버튼 텍스트
	public UIProgressBar mProgressBarCount; // 진행도 표시바
	
	public GameObject mLock;
	public GameObject mComplete;
	public UIButton mBtnReward;
	public UISprite mButtonSprite;
	
	void OnEnable()
	{
		Singleton<EventManager>.Instance.dailyQuestNotification += updateLayout;
		updateLayout();
	}
	
	void OnDisable()
	{
		Singleton<EventManager>.Instance.dailyQuestNotification -= updateLayout;

	}
	
	public void updateLayout()
	{
		// The daily limit of ad views, UNITY_AD_DAILY_MAX (5), applies here and in onReward.
		int viewCount = Singleton<UserInfoManager>.Instance.getUnityAdCount();
		mLabelTitle.text = string.Format( Localization.Get("TEXT_VIDEO_1",true), viewCount, Integers.UNITY_AD_DAILY_MAX);

		int reawrd = Singleton<UserInfoManager>.Instance.getVideoMisson();

		mLabelReward.text = Integers.VIDEO_MISSION_REWARD.ToString();
		
		
		// Pending rewards are shown as pending over VIDEO_MISSION_COUNT, and the bar uses the same
		// ratio; for example, 1 pending with a count of 4 gives 0.25.
		mLabelCount.text = string.Format("{0:D}/{1:D}", reawrd, Integers.VIDEO_MISSION_COUNT);
		mProgressBarCount.value = reawrd/(float)Integers.VIDEO_MISSION_COUNT;
		
		
		mComplete.SetActive(false);
		// A pending reward takes priority over the ad limit, so the button claims it even when
		// today's limit is reached. With nothing pending, reaching the limit hides the button and
		// shows Complete.
		if( reawrd >= 1 ) {
			mBtnReward.enabled = true;
			mBtnReward.gameObject.SetActive(true);
			mButtonSprite.color = new Color(1f, 1f, 1f);
			mLabelText.text	= Localization.Get("Incubator_Text_13",true);
		} else {
			if( viewCount >= Integers.UNITY_AD_DAILY_MAX ) {
				mBtnReward.gameObject.SetActive(false);
				mComplete.SetActive(true);
			} else {
				mBtnReward.enabled = true;
				mBtnReward.gameObject.SetActive(true);
				mLabelText.text = Localization.Get("TEXT_VIDEO_2",true);
				mButtonSprite.color = new Color(100f/255f, 177f/255f, 241f/255f);
			}
		}
	}
	
	public void onReward() {
		Singleton<AudioManager>.Instance.Play("e_1");
		
		int viewCount = Singleton<UserInfoManager>.Instance.getUnityAdCount();
		int reward = Singleton<UserInfoManager>.Instance.getVideoMisson();

		// Claiming pays VIDEO_MISSION_REWARD gold and lowers the pending count by one, re-read
		// just before the write.
		if( reward >= 1 ) {
			Singleton<UserInfoManager>.Instance.addGold( Integers.VIDEO_MISSION_REWARD );
			Singleton<UserInfoManager>.Instance.setVideoMisson( Singleton<UserInfoManager>.Instance.getVideoMisson() - 1);
			Singleton<EventManager>.Instance.refresh();
			Singleton<AudioManager>.Instance.Play("e_4_1");
			
			string ment = string.Format(Localization.Get("STRING_GET_GOLD",true), Integers.VIDEO_MISSION_REWARD);
			SceneBase.Instance.showToast(ment);
		} else {
			if( viewCount >= Integers.UNITY_AD_DAILY_MAX ) {
				SceneBase.Instance.showToast( Localization.Get ("MENT_LOW_TICKET",true));
			} else {
				// 성공시 보상
				Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
			}
		}
	}
}
