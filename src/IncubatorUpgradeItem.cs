/*
 * Shows one incubator upgrade category: either the next level for sale with its price, or the last
 * level marked complete. onBuy opens a confirm popup whose callback, confirmBuy, charges gems or
 * gold and raises the stored level by one. It then redraws this item and notifies the parent
 * SceneIncubator.
 */
using UnityEngine;
using System.Collections;

public class IncubatorUpgradeItem : MonoBehaviour {
	public UISprite mSpriteIcon;
	public UISprite mGoldIcon;
	public UILabel mLabelName;
	public UILabel mLabelSubName;
	public UILabel mLabelPrice;
	public GameObject mBtnBuy;
	public GameObject mComplete;
	public PrefabInfoButton mInfoButton;
	
	private DataIncubatorUpgrade mUpgradeData;
	private int mCategory;
	
	public void updateLayout(int category) {
		mCategory = category;
		// Example: a stored level of 2 in a category with 4 entries shows entry 3 for sale; a
		// stored level of 3 gives 4, which is past the end, so entry 3 is shown as complete.
		int upgradeLevel = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(mCategory) + 1;
		ArrayList categorys = (ArrayList) Singleton<JsonDataManager>.Instance.getIncubatorInfo() [mCategory];
		if (upgradeLevel < categorys.Count) {
			DataIncubatorUpgrade newItem = (DataIncubatorUpgrade) categorys[upgradeLevel];
			
			updateLayout(newItem);
			mBtnBuy.SetActive(true);
			mComplete.SetActive(false);
		}else {
			DataIncubatorUpgrade newItem = (DataIncubatorUpgrade) categorys[categorys.Count -1];
			
			updateLayout(newItem);
			mBtnBuy.SetActive(false);
			mComplete.SetActive(true);
		}

		// Category 0 reads INFO_INCUBATOR_1.
		string key = string.Format("INFO_INCUBATOR_{0}", category+1);
		mInfoButton.mLabelText.text = Localization.Get(key);
	}

	public void updateLayout(DataIncubatorUpgrade data) {
		mUpgradeData = data;
		
		mLabelName.text = data.name; 
		mLabelSubName.text = data.desc; 
		mLabelPrice.text = data.price + ""; 
		// Any currency other than CURRENCY_GEM shows the gold icon.
		if (mUpgradeData.currency == Integers.CURRENCY_GEM){
			mGoldIcon.spriteName = "iteam_p0_f_3";
		}else {
			mGoldIcon.spriteName = "iteam_p0_f_2";
		}
		mSpriteIcon.spriteName = data.icon;
	}
	
	public void onBuy() {
		Singleton<AudioManager>.Instance.Play("e_1");
		string message = string.Format(Localization.Get("MENT_BUY_ITEM"), mUpgradeData.name);
		SceneBase.Instance.popupItemBuy.popupAnimation(message, mUpgradeData.currency, mUpgradeData.price, confirmBuy);
	}
	
	private void confirmBuy() {
		switch(mUpgradeData.currency) {
			// Case 2 pays in gems and case 1 in gold. If the player is short, the method returns
			// before the level changes, with a toast for gems and the guide popup for gold.
			case 2:
				Singleton<AudioManager>.Instance.Play("e_7");
				int cGem = Singleton<UserInfoManager>.Instance.getGem();
				if (cGem >= mUpgradeData.price) {
					Singleton<UserInfoManager>.Instance.minusGem(mUpgradeData.price);
					Singleton<EventManager>.Instance.refresh();
				}else {
					SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM"));
					return;
				}
				break;
			case 1:
				Singleton<AudioManager>.Instance.Play("e_7");
				int cGold = Singleton<UserInfoManager>.Instance.getGold();
				if (cGold >= mUpgradeData.price) {
					Singleton<UserInfoManager>.Instance.minusGold(mUpgradeData.price);
					Singleton<EventManager>.Instance.refresh();
				} else {
					SceneBase.Instance.popupGuide.popup();
					return;
				}
				break;
		}
		
		SceneBase.Instance.showToast(string.Format(Localization.Get("MENT_BUY_COMPLETE"), mUpgradeData.name));
		SceneBase.Instance.setQuestData(mUpgradeData.quest_id);
		
		// The level is read again and raised by one, then updateLayout(mCategory) shows the
		// following level.
		int level = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(mCategory) + 1;
		Singleton<UserInfoManager>.Instance.setIncubatorUpgrade(mCategory, level);
		
		updateLayout(mCategory);
		// The parent scene gets the category through SendMessage, so it needs an updateLayoutBuy
		// method that takes it.
		GetComponentInParent<SceneIncubator>().SendMessage("updateLayoutBuy", mCategory);
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(mUpgradeData.name);
	}
}
