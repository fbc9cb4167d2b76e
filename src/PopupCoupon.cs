/*
 * Redeems a typed coupon code through CouponManager and credits the returned rewards. The result
 * callbacks are subscribed in OnEnable and removed in OnDisable, so a server reply only reaches
 * this popup while it is active. A successful reward credits currencies, triggers a cloud save and
 * closes the popup, while a failure only shows a toast and leaves the popup open.
 */
using UnityEngine;
using SA.Common.Pattern;

public class PopupCoupon : Layer
{
	public	UILabel		mLabelCoupon;
	private string		mUserId;

	public GameObject	mSpriteBg;

	public GameObject	mCoupon;
	public GameObject	mReward;

	private string packageName = "com.welnebex.littlecannedboyglobal";

	public override void OnEnable()
	{
		CouponManager.Instance.OnReward 					+= onReward;
		CouponManager.Instance.OnFailed						+= OnFaile;
		base.OnEnable();
	}

	public override void OnDisable()
	{
		CouponManager.Instance.OnReward						-= onReward;
		CouponManager.Instance.OnFailed 					-= OnFaile;
		// The loading indicator is hidden here as well, so it does not outlive the popup if no
		// reply arrives.
		SceneBase.Instance.showLoading(false);
		base.OnDisable();
	}


	public override void onEndLayer() { onClose(); }

	public void popupAnimation()
	{
		mCoupon.SetActive(true);
		mReward.SetActive(false);

		gameObject.SetActive(true);
	}

	public void onClose()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		if (!Singleton<UserInfoManager>.Instance.getViewFalse())
		{
			if (Day7ADLib.Instance.isInitSuccess)
				Day7ADLib.Instance.ShowADMainIcon();
		}

		gameObject.SetActive(false);
	}

	public void onInputOK()
	{
		// 완료 버튼.
		
		Singleton<AudioManager>.Instance.Play("e_1");
		
		// An empty code sends no request and shows no loading indicator.
		if (mLabelCoupon.text.Length > 0) 
		{
			SceneBase.Instance.showLoading(true);
			CouponManager.Instance.CouponCheck(mLabelCoupon.text.ToString());
		}
	}
	
	public void onReward(CouponServerData.Reward[] Reward)
	{
		SceneBase.Instance.showLoading(false);
		
		// A null reward array hides the loading indicator and returns, leaving the popup open
		// without a toast or save.
		if (Reward == null)
			return;
		
		for(int i = 0; i < Reward.Length; i++)
		{
			// compIdx 1 to 4 map to gold, gem, point and ticket. Any other value is skipped, but
			// the event refresh still runs for it.
			if(Reward[i].compIdx == 1)				// 골드
				Singleton<UserInfoManager>.Instance.addGold(Reward[i].compCnt);
			else if(Reward[i].compIdx == 2)			// 젬
				Singleton<UserInfoManager>.Instance.addGem(Reward[i].compCnt);
			else if(Reward[i].compIdx == 3)		// point
				Singleton<UserInfoManager>.Instance.addPoint(Reward[i].compCnt);
			else if(Reward[i].compIdx == 4)		// 티켓
				Singleton<UserInfoManager>.Instance.addTicket(Reward[i].compCnt);
					
			Singleton<EventManager>.Instance.refresh();
		}

		SceneBase.Instance.showLoading(false);
		SceneBase.Instance.showToast(Localization.Get("COUPON_SUCCESS", true));

		// The cloud save runs only after every reward entry has been credited.
		Singleton<CloudDataManager>.Instance.TryCloudSave( false );

		onClose();
	}

	public void OnFaile(string mes1, string mes2)
	{
		SceneBase.Instance.showLoading(false);
		
		// A failure shows a generic message; neither server string is displayed.
		SceneBase.Instance.showToast(Localization.Get("TEXT_MENT_1_3", true ));
	}
}
