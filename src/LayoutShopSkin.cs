/*
 * Drives the skin shop: a left list of characters, a bottom list of that character's skins, and a
 * detail panel with title, description, price, a preview and one of four action buttons. Start
 * builds both lists and picks default selections, and touches on either list update mChIndex and
 * mSkinIndex before redrawing. Buying goes through a confirmation popup whose callback, onBuyOk,
 * spends gems, records ownership and equips the skin. Ownership and the equipped skin are read
 * from and written to UserInfoManager.
 */
using UnityEngine;
using System.Collections;

public class LayoutShopSkin : MonoBehaviour {
	public UIScrollView			mScrollViewLeft;
	public UIGrid 				mGridLeft;
	public UIScrollView			mScrollViewBottom;
	public UIGrid 				mGridBottom;

	GameObject 					mPrefabLeftItem;
	GameObject 					mPrefabBottomItem;

	public GameObject			mSelectObject;

	public UILabel 				mLabelTitle;
	public UILabel 				mLabelDesc;
	public UILabel 				mLabelPrice;
	
	public GameObject	 		mBtnBuy;
	public GameObject 			mBtnEquip;
	public GameObject 			mBtnEquipIng;
	
	public GameObject 			mBtnNotBuy;

	public ShopSkinCharecter 	mSpineCh;

	/// <summary>
	/// Shop entries from JsonDataManager, cast to DataShopSkin; positions in this list are the
	/// character indexes used throughout.
	/// </summary>
	ArrayList mDatas;
	/// <summary>
	/// -1 means no selection yet, and updateLayoutLeft and updateLayoutBottom replace it with a
	/// default.
	/// </summary>
	int mChIndex = -1;
	int mSkinIndex = -1;


	public UILabel Label_Tip_ment;

	// Use this for initialization
	void Start () {
		mPrefabLeftItem = Resources.Load("Prefab/ShopSkinLeftItem") as GameObject;
		mPrefabBottomItem = Resources.Load("Prefab/ShopSkinBottomItem") as GameObject;
		
		mDatas = Singleton<JsonDataManager>.Instance.getShopSkinInfo();
		updateLayoutLeft ();
		updateLayoutBottom (mChIndex);
		updateLayoutChInfo (mChIndex, mSkinIndex);
	}

	void OnEnable() {
		// TW text gets font size 25, and every other language gets 22.
		if (SceneBase.LANGUAGE_TYPE.Equals("TW")) {
			Label_Tip_ment.fontSize = 25;
		}		
		else {
			Label_Tip_ment.fontSize = 22;
		}						
		Label_Tip_ment.text = Localization.Get("INFO_SHOP_5");
		// Tells the parent Scene which layout is now active, passing this component.
		GetComponentInParent <Scene>().SendMessage("enableLayout", this);
	}

	void updateLayoutLeft () {
		for (int i = 0; i < mDatas.Count; ++i) {
			DataShopSkin data = (DataShopSkin)mDatas[i];
			// Hidden characters get no item, but the object name and setItem still use the entry's
			// position in mDatas, so item indexes stay aligned with the data.
			if(data.visible == false) {
				continue;
			}
			GameObject obj = GameObject.Instantiate(mPrefabLeftItem, new Vector3(0, 0, 0), Quaternion.identity);
			obj.name = i.ToString();
			obj.transform.parent = mGridLeft.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);

			PrefabShopSkinLeftItem item = obj.GetComponent<PrefabShopSkinLeftItem>();
			item.setItem(i);

			// The first visible character becomes the default, so at least one visible entry is
			// needed before updateLayoutBottom and updateLayoutChInfo use mChIndex.
			if(mChIndex == -1) mChIndex = i;
		}

		mGridLeft.Reposition ();
		mScrollViewLeft.ResetPosition ();
	}

	void updateLayoutBottom (int index) {
		// Old skin items are removed first so that switching characters does not stack two lists.
		NGUITools.DestroyChildren(mGridBottom.transform);

		DataShopSkin data = (DataShopSkin)mDatas[index];
		// Items are created from the last skin down to index 0, and the first one created sets the
		// default, so with three skins the items go 2, 1, 0 and mSkinIndex becomes 2.
		for (int i = (data.infos.Length - 1); i >= 0; --i) {
			GameObject obj = GameObject.Instantiate(mPrefabBottomItem, new Vector3(0, 0, 0), Quaternion.identity);
			obj.name = i.ToString();
			obj.transform.parent = mGridBottom.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			
			PrefabShopSkinBottomItem item = obj.GetComponent<PrefabShopSkinBottomItem>();
			item.setItem(index, i, data.infos[i]);

			if(mSkinIndex == -1) mSkinIndex = i;
		}

		mGridBottom.Reposition ();
		mScrollViewBottom.ResetPosition ();
	}
	
	void updateLayoutChInfo (int chIndex, int skinIndex) {
		DataShopSkin ch_data = (DataShopSkin)mDatas[chIndex];
		DataShopSkin.SkinInfo skin_data = ch_data.infos[skinIndex];

		mLabelTitle.text = skin_data.title;
		mLabelDesc.text = skin_data.desc;
		mLabelPrice.text = skin_data.price.ToString();
	
		mSpineCh.setChIndex (chIndex, skin_data.skin_name);
		
		// Four button states: not owned with ch_data.buy false shows only mBtnNotBuy; not owned
		// with ch_data.buy true shows mBtnBuy; owned and equipped shows mBtnEquipIng; owned but
		// not equipped shows mBtnEquip.
		if (Singleton<UserInfoManager>.Instance.getBuySkin (chIndex, skinIndex) == false) {
			if(ch_data.buy == false) {
				mBtnBuy.SetActive (false);
				mBtnEquip.SetActive (false);
				mBtnEquipIng.SetActive (false);
				
				mBtnNotBuy.SetActive (true);
			}
			else {
				mBtnBuy.SetActive (true);
				mBtnEquip.SetActive (false);
				mBtnEquipIng.SetActive (false);
				
				mBtnNotBuy.SetActive (false);
			}
		}
		else {
			mBtnBuy.SetActive (false);
			mBtnNotBuy.SetActive (false);
			if (Singleton<UserInfoManager>.Instance.getSkin (chIndex) == skinIndex) {
				mBtnEquip.SetActive (false);
				mBtnEquipIng.SetActive (true);
			}
			else {
				mBtnEquip.SetActive (true);
				mBtnEquipIng.SetActive (false);
			}			
		}
	}

	/// <summary>
	/// Callback from the buy popup; the balance is checked here, so a price of 50 with 50 gems
	/// succeeds, while 49 gems only shows the low-gem toast.
	/// </summary>
	void onBuyOk() {
		DataShopSkin ch_data = (DataShopSkin)mDatas[mChIndex];
		DataShopSkin.SkinInfo skin_data = ch_data.infos[mSkinIndex];

		int gem = Singleton<UserInfoManager>.Instance.getGem ();
		if (gem >= skin_data.price) {
			Singleton<UserInfoManager>.Instance.minusGem (skin_data.price);
			Singleton<UserInfoManager>.Instance.setBuySkin (mChIndex, mSkinIndex, true);
			// A bought skin is equipped at once, which is why the buttons switch straight to the
			// equipped state below.
			Singleton<UserInfoManager> .Instance .setSkin (mChIndex, mSkinIndex);
			Singleton<AudioManager>.Instance.Play("e_7");
			Singleton<EventManager>.Instance.refresh ();
			
			mBtnBuy.SetActive (false);
			mBtnEquip.SetActive(false);
			mBtnEquipIng.SetActive (true);

			string content = string.Format(Localization.Get("MENT_BUY_COMPLETE"), skin_data.title);
			SceneBase.Instance.showToast (content);
		 	IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("스킨_" + skin_data.title);
		}
		else {
			SceneBase.Instance.showToast (Localization.Get("MENT_LOW_GEM"));
		}
	}

	public void onSkinBuy() {
		DataShopSkin ch_data = (DataShopSkin)mDatas[mChIndex];
		DataShopSkin.SkinInfo skin_data = ch_data.infos[mSkinIndex];
		
		string content = string.Format(Localization.Get("MENT_BUY_ITEM"), skin_data.title);
		// Nothing is spent here; the purchase happens only if the popup invokes onBuyOk.
		SceneBase.Instance.popupItemBuy.popupAnimation (content, skin_data.currency, skin_data.price, new PopupItemBuy.Notification(onBuyOk));
	}

	public void onSkinEquip() {
		Singleton<UserInfoManager>.Instance.setSkin (mChIndex, mSkinIndex);

		SceneBase.Instance.showToast (Localization.Get("MENT_CHANGE_SKIN"));
		mBtnEquip.SetActive (false);
		mBtnEquipIng.SetActive (true);
	}
	
	void onTouchLeftItem (object sender) {
		PrefabShopSkinLeftItem item = (PrefabShopSkinLeftItem)sender;
		
		// Reparents the selection marker onto the touched item and centers it there.
		mSelectObject.transform.parent = item.transform;
		mSelectObject.transform.localPosition = new Vector3(0,0,0);

		mChIndex = item.mChIndex;
		// Clearing the skin index lets updateLayoutBottom choose the new character's default
		// before the detail panel is drawn.
		mSkinIndex = -1;

		updateLayoutBottom (item.mChIndex);
		updateLayoutChInfo (mChIndex, mSkinIndex);
	}

	void onTouchBottomItem (object sender) {
		PrefabShopSkinBottomItem item = (PrefabShopSkinBottomItem)sender;
		mSkinIndex = item.mSkinIndex;

		updateLayoutChInfo (mChIndex, mSkinIndex);
	}
}
