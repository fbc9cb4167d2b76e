/*
 * One card in the in-app purchase popup, chosen by index 0 to 4. setData stores the index, fills
 * the labels and loads the background sprite from the in-app asset bundle. OnEnable redraws once
 * an index exists. updateLayout sets the title and whether the buy button shows. For indexes 3 and
 * 4 it also picks the tier code that onBuy will purchase, so it must run before onBuy.
 */
using UnityEngine;

public class PrefabBleesItem : MonoBehaviour {

	public UI2DSprite        mSpriteBg;
	public UILabel           mLabelText;
	public UILabel           mLabelBeforePrice;
	public UILabel           mLabelAfterPrice;
	public UILabel           mLabelPrice;
	public UIButton          mBtnBuy;

	/// <summary>
	/// Awake fills slots 0 to 4, matching the five card indexes.
	/// </summary>
	string[] TITLE = new string[6];

    private string[] BEFORE_PRICE = {"533,000", "50,000", "150,000", "43,000", "18,000"};
    private string[] AFTER_PRICE = {"33,000원", "33,000원", "33,000원", "16,500원", "9,900원"};
    
    /// <summary>
    /// Purchase codes for card indexes 0 to 2. Indexes 3 and 4 use the tiered arrays below.
    /// </summary>
    private string[] CODES = {"bless_point_33000", "bless_ruby_33000", "bless_crang_33000"};
	private string[] ADVENTURE_CODES = {"bless_trip_1_16500", "bless_trip_2_16500", 
		"bless_trip_3_16500", "bless_trip_4_16500"};
	private string[] ADVENTURE_GEMS = {"800", "900", "1,000", "1,200"};

    private string[] INCUBATOR_CODES = {"bless_incuslot_1_9900", "bless_incuslot_2_9900", 
		"bless_incuslot_3_9900"};
	private string[] INCUBATOR_GOLDS = {"10,000", "12,000", "17,000"};

    /// <summary>
    /// -1 means setData has not run yet, and OnEnable checks for it.
    /// </summary>
    private int mIndex = -1;

    private int mAdventureIndex;
    private int mIncubatorIndex;

	void Awake ()
	{
		TITLE[0] = Localization.Get("TEXT_BLEES_ITEM_TITLE_1", true);
		TITLE[1] = Localization.Get("TEXT_BLEES_ITEM_TITLE_2", true);
		TITLE[2] = Localization.Get("TEXT_BLEES_ITEM_TITLE_3", true);
		TITLE[3] = Localization.Get("TEXT_BLEES_ITEM_TITLE_4", true);
		TITLE[4] = Localization.Get("TEXT_BLEES_ITEM_TITLE_5", true);
	}

	public void setData(int index) {
        mIndex = index;
        
		updateLayout();	

		AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(Strings.getAssetBundleFile(Integers.ASSETBUNDLE_INAPP));
		string name = "box_package_3_" + (index + 1);
		// Example: index 2 loads "box_package_3_3".
		mSpriteBg.sprite2D = assetBundle.LoadAsset(name, typeof(Sprite)) as Sprite;
	}

	void updateLayout(){
        mLabelBeforePrice.text = BEFORE_PRICE[mIndex];
        mLabelAfterPrice.text = AFTER_PRICE[mIndex];
        mLabelPrice.text = AFTER_PRICE[mIndex];
        
        switch(mIndex){
			case 0:
			case 1:
			case 2:
				mLabelText.text = TITLE[mIndex];
			
				// Once a one-time code is bought, the card shows the complete text and hides its
				// buy button.
				if (Singleton<UserInfoManager>.Instance.getInappBuy(CODES[mIndex])){
					mLabelText.text = Localization.Get("STRING_INAPP_COMPLTE", true);
					mBtnBuy.gameObject.SetActive(false);
				}
				break;
			case 3:
				if (!Singleton<UserInfoManager>.Instance.getInappPackageEnable(4)){
					mLabelText.text = Localization.Get("STRING_INAPP_COMPLTE", true);
					mBtnBuy.gameObject.SetActive(false);
				}else{
					int mEnableAdventureSize = 5 - Singleton<UserInfoManager>.Instance.getAdventureSize();
			
					if (mEnableAdventureSize <= 1){
						mLabelText.text = Localization.Get("STRING_INAPP_NOTBUY", true);
						mBtnBuy.gameObject.SetActive(false);
					}else{
						// Example: adventure size 2 leaves 3 buyable, so the index is 4 + 1 - 3 =
						// 2 and the title uses the gem text "1,000". Size 0 gives index 0. Size 4
						// leaves 1, which the check above treats as not buyable.
						mAdventureIndex = ADVENTURE_CODES.Length + 1 - mEnableAdventureSize;
						
						mLabelText.text = string.Format(TITLE[mIndex],mEnableAdventureSize, ADVENTURE_GEMS[mAdventureIndex]);	
					}
				}	
				break;		
			case 4:
				if (!Singleton<UserInfoManager>.Instance.getInappPackageEnable(5)){
					mLabelText.text = Localization.Get("STRING_INAPP_COMPLTE", true);
					mBtnBuy.gameObject.SetActive(false);
				}else{
					int tempIndexUpgrade = 5 - (Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(4) + 1);
					
					if(tempIndexUpgrade <= 1) {
						mLabelText.text = Localization.Get("STRING_INAPP_NOTBUY", true);
						mBtnBuy.gameObject.SetActive(false);
					}else{
						// Example: upgrade level 1 gives 5 - 2 = 3, so the index is 3 + 1 - 3 = 1
						// and the gold text is "12,000". Level 3 gives 1, and the button hides.
						mIncubatorIndex = INCUBATOR_CODES.Length + 1 - tempIndexUpgrade;
						
						mLabelText.text = string.Format(TITLE[mIndex],tempIndexUpgrade, INCUBATOR_GOLDS[mIncubatorIndex]);	
					}
				}				
				break;		
		}
	}

	 void OnEnable () {
        if (mIndex != -1) {
            updateLayout();
        }
    }

	public void onBuy() {
        switch(mIndex){
            case 0:
			case 1:
			case 2:
                Singleton<Day7InappManager>.Instance.InappPurchase(CODES[mIndex]);
 
            	// After the purchase request, the parent PopupInapp is told by message to close.
            	GetComponentInParent<PopupInapp>().SendMessage("onClose");
            	break;
			case 3:
				Singleton<Day7InappManager>.Instance.InappPurchase(ADVENTURE_CODES[mAdventureIndex]);
			
				GetComponentInParent<PopupInapp>().SendMessage("onClose");			
				break;
			case 4:
				Singleton<Day7InappManager>.Instance.InappPurchase(INCUBATOR_CODES[mIncubatorIndex]);
			
				GetComponentInParent<PopupInapp>().SendMessage("onClose");
				break;
        }
	}
}
