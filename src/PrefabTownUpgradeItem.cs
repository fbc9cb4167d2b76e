/*
 * Shows one town building upgrade and handles buying it. setData reads the saved build state for
 * the index, picks the matching DataBuildInfo and panel, and fills in icon, name and price.
 * OnEnable re-runs setData so the item redraws when it becomes visible again. onBuy opens the
 * purchase popup, and confirmBuy, its confirm callback, charges the price, saves the building as
 * bought, redraws, and notifies the parent Scene and the quest data.
 */
using UnityEngine;

public class PrefabTownUpgradeItem : MonoBehaviour {
	public UISprite mSpriteIcon;
	
	public GameObject mBuy;
	public GameObject mEnd;
	public GameObject mGray;
	
	public UILabel mLabelTitle;
	public UILabel mLabelSubTitle;
	public UILabel mLabelGold;
	public UILabel mLabelDesc;
	public UISprite sp_icon;
	private DataBuildInfo mBuildInfo;
	
	/// <summary>
	/// Stays -1 until setData runs; OnEnable skips the redraw while it is -1.
	/// </summary>
	private int mIndex = -1;
	
	void Start () {

	}
	
	public void OnEnable() {
		if(mIndex != -1) {
			setData(mIndex);
		}
	}
	
	public void setData( int index ) {
		mIndex = index;
		int upgradeInfo = Singleton<UserInfoManager>.Instance.getTownBuildInfo(index);
		// State -1 shows a grayed preview with level 0 info and a description built from its
		// appear value; 0 shows Buy with level 1 info; 1 shows the finished mark with level 1
		// info.
		switch( upgradeInfo ) {
			case -1:	//최초등장은 가려놓고 치장만한 버전
						mBuildInfo = Singleton<JsonDataManager>.Instance.getBuildInfo( index, 0 );
						
						mGray.SetActive( true );
						mBuy.SetActive( false );
						mEnd.SetActive( false );
						mLabelDesc.text = string.Format( Localization.Get("MENT_TOWN_UPGRADE_DESC",true), mBuildInfo.appear );
						break;
			case 0:		mBuildInfo = Singleton<JsonDataManager>.Instance.getBuildInfo( index, 1 );
						mGray.SetActive( false );
						mBuy.SetActive( true );
						mEnd.SetActive( false );
						break;
			case 1:		mBuildInfo = Singleton<JsonDataManager>.Instance.getBuildInfo( index, 1 );
						mGray.SetActive( false );
						mBuy.SetActive( false );
						mEnd.SetActive( true );
						break;
						
		}
		
		mSpriteIcon.spriteName = mBuildInfo.icon;
		mLabelTitle.text = mBuildInfo.name;
		mLabelGold.text = mBuildInfo.price.ToString();
        // Only gold and gem set the price icon; other currencies keep the current sprite.
        if (mBuildInfo.currency == Integers.CURRENCY_GOLD)
        {
            sp_icon.spriteName = "iteam_p0_f_2";
        }
        else if (mBuildInfo.currency == Integers.CURRENCY_GEM)
        {
            sp_icon.spriteName = "iteam_p0_f_3";
        }
	}
	
	public void onBuy() {
		Singleton<AudioManager>.Instance.Play("e_1");
		string ment = string.Format( Localization.Get("MENT_BUY_ITEM",true), mBuildInfo.name );
		SceneBase.Instance.popupItemBuy.popupAnimation( ment, mBuildInfo.currency, mBuildInfo.price, confirmBuy );
	}
	
	private void confirmBuy() {

		int currency = mBuildInfo.currency;
		// Each branch deducts and refreshes only when the balance covers the price; otherwise it
		// returns with the guide popup for gold or a toast for gem, and nothing is saved.
		switch( currency )	{	case 1:	{	// 골드
											int gold = Singleton<UserInfoManager>.Instance.getGold();
											if( gold >= mBuildInfo.price ) {
												Singleton<UserInfoManager>.Instance.minusGold( mBuildInfo.price );
												Singleton<EventManager>.Instance.refresh();
											} else {
												SceneBase.Instance.popupGuide.popup();
												return;
											}
										}
										break;
										
								case 2:	{	// 젬
											int gem = Singleton<UserInfoManager>.Instance.getGem();
											if( gem >= mBuildInfo.price ) {
												Singleton<UserInfoManager>.Instance.minusGem( mBuildInfo.price );
												Singleton<EventManager>.Instance.refresh();
											} else {
												SceneBase.Instance.showToast( Localization.Get( "MENT_LOW_GEM", true ) );
												return;
											}
										}
										break;
										
		}
		Singleton<UserInfoManager>.Instance.setTownBuildInfo( mIndex, 1 );
		// Redrawing after saving state 1 switches the item to the finished panel.
		setData( mIndex );
		
		string localstring = string.Format( Localization.Get("MENT_BUY_COMPLETE",true), mBuildInfo.name );
		SceneBase.Instance.showToast( localstring );
		Singleton<AudioManager>.Instance.Play("e_7");
		
		GetComponentInParent<Scene>().SendMessage( "upgradeBuild", mIndex );
		SceneBase.Instance.setQuestData( mBuildInfo.quest_id );
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("타운_"+mBuildInfo.name);
	}
}
