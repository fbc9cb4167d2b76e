/*
 * Sells early opening of a can for gems. popupAnimation stores the DBCan and shows the price from
 * getNeedGem. onBuy recomputes that price, deducts it, cancels the can's notification, marks the
 * can ended and saves it, then sends "canOpen" to the parent Scene.
 */
using UnityEngine;
using System;

public class PopupCanOpen : Layer
{
	public GameObject mSpriteBg;

	public UILabel mLabelPrice;

	public btnShareBox mShareBox;

	private DBCan mCanData;

	public override void onEndLayer() { onCancel(); }

	private int getNeedGem()
	{
		// Time left is endTime minus now minus touchSec. For example, 10 minutes to go with
		// touchSec 90 leaves 8.5 minutes, which costs 9 gems.
		TimeSpan dt = DateTime.Parse(mCanData.endTime).Subtract(Singleton<TimeManager>.Instance.Now).Subtract(new TimeSpan(0, 0, (int)mCanData.touchSec));
		// Partial minutes round up by one: 4.5 minutes left costs 5 gems, and a can already past
		// its end time costs 0.
		return Math.Max(0, (int)(dt.TotalMinutes / 1.0) + 1);
	}

	public void popupAnimation(DBCan can)
	{
		gameObject.SetActive(true);

		mCanData     = can;
		mLabelPrice.text = getNeedGem().ToString();
	}

	public void onCancel()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		gameObject.SetActive(false);
	}

	public void onBuy()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		int gem = Singleton<UserInfoManager>.Instance.getGem();
		// The price is computed again here rather than read from the label, so the charge matches
		// the moment of purchase, not the moment the popup opened.
		int useGem = getNeedGem();
		if(gem >= useGem)
		{
			Singleton<AudioManager>.Instance.Play("e_7");
			Singleton<UserInfoManager>.Instance.minusGem(useGem);
			UTNotifications.Manager.Instance.CancelNotification(mCanData.canID);
			mCanData.isEnd = true;
			Singleton<DBManager>.Instance.update(mCanData);
			Singleton<EventManager>.Instance.refresh();
			GetComponentInParent<Scene>().SendMessage("canOpen");
			gameObject.SetActive(false);

			SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPENNER);
			
			mShareBox.TwitterSharePopup();
			
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("통조림오프너");
		}
		else
		{
			SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
			gameObject.SetActive(false);
		}
	}

}
