/*
 * Shows one shop theme in one of three states and handles buying and switching to it. setData
 * stores the index and DataShopThema, then updateButton picks the panel from saved data: Buy when
 * not owned, Have when owned and in use, Use when owned but not in use. onBuy opens the purchase
 * popup, whose confirm calls onBuyOk to check and deduct the balance. onBuyOk and onUse then both
 * make this theme the one in use and message the parent LayoutShopThema to update buttons.
 */
using UnityEngine;

public class PrefabShopThema : MonoBehaviour {
	public UILabel mLabelTitle;
	public UILabel mLabelPrice;
	public UI2DSprite mSpriteIcon;
	public UISprite mSpritePrice;
	
	public GameObject mBuy;
	public GameObject mHave;
	public GameObject mUse;
	
	private int	mIndex;
	private DataShopThema mData;
	
	public void setData( int index, DataShopThema data ) {
		mIndex = index;
		mData = data;
		mLabelTitle.text = data.title;
		mLabelPrice.text = data.price.ToString();
		mSpriteIcon.sprite2D = Resources.Load( "Scene/Shop/"+data.icon, typeof(Sprite) ) as Sprite;
		
		// Currency values that match no case leave the price sprite unchanged.
		switch( data.currency )	{	case Integers.CURRENCY_GOLD:	mSpritePrice.spriteName = "iteam_p0_f_2";	break;	// 골드
			case Integers.CURRENCY_GEM:	mSpritePrice.spriteName = "iteam_p0_f_3";	break;	// 젬
			case Integers.CURRENCY_TICKET:	mSpritePrice.spriteName = "iteam_p0_f_1";	break;	// 보석			
		}
		
		updateButton();
	}
	
	public void updateButton() {
		if( Singleton<UserInfoManager>.Instance.getThemaBuy(mIndex) == true ) {
			mBuy.SetActive(false);
			if( Singleton<UserInfoManager>.Instance.getThemaUse() == mIndex ) {
				mHave.SetActive(true);
				mUse.SetActive(false);
			} else {
				mHave.SetActive(false);
				mUse.SetActive(true);
			}
		} else {
			mBuy.SetActive(true);
			mHave.SetActive(false);
			mUse.SetActive(false);
		}
	}
	
	private void onBuyOk() {
		int currency = mData.currency;
		// A balance below the price returns before ownership changes; a gold shortfall opens the
		// guide popup, while gem and ticket shortfalls show a toast.
		switch( currency )	{	case 1:	{	// 골드
											int gold = Singleton<UserInfoManager>.Instance.getGold();
											if( gold < mData.price ) {
												SceneBase.Instance.popupGuide.popup();
												return;
											} else {
												Singleton<UserInfoManager>.Instance.minusGold( mData.price );
											}
										}
										break;
										
								case 2:	{	// 젬
											int gem = Singleton<UserInfoManager>.Instance.getGem();
											if( gem < mData.price ) {
												SceneBase.Instance.showToast( Localization.Get( "MENT_LOW_GEM", true ) );
												return;
											} else {
												Singleton<UserInfoManager>.Instance.minusGem( mData.price );
											}
										}
										break;
								case 3:	{	// 보석
											int ticket = Singleton<UserInfoManager>.Instance.getTicket();
											if( ticket < mData.price ) {
												SceneBase.Instance.showToast( Localization.Get( "MENT_LOW_TICKET", true ) );
												return;
											} else {
												Singleton<UserInfoManager>.Instance.minusTicket( mData.price );
											}
										}
										break;
										
		}
		
		Singleton<UserInfoManager>.Instance.setThemaBuy( mIndex, true );
		// A bought theme is put in use at once, so the item that was in use before changes state
		// too; that is why the whole layout, not just this item, is told to update buttons.
		Singleton<UserInfoManager>.Instance.setThemaUse( mIndex );
		Singleton<EventManager>.Instance.refresh();
		GetComponentInParent<LayoutShopThema>().SendMessage( "updateButtons" );
		
		string msg = string.Format( Localization.Get( "MENT_BUY_COMPLETE", true ), mData.title );
		SceneBase.Instance.showToast( msg );
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("테마_"+mData.title);
	}
	
	public void onBuy() {
		Singleton<AudioManager>.Instance.Play("e_1");
		
		string ment = string.Format( Localization.Get( "MENT_BUY_ITEM", true ), mData.title );
		SceneBase.Instance.popupItemBuy.popupAnimation( ment, mData.currency, mData.price, onBuyOk );
	}
	
	public void onUse() {
		Singleton<AudioManager>.Instance.Play("e_1");
		// Switching costs nothing; the Use panel that triggers this is only shown for owned
		// themes.
		Singleton<UserInfoManager>.Instance.setThemaUse(mIndex);
		
		string ment = string.Format( Localization.Get( "MENT_THEMA_CHANGE", true ), mData.title );
		SceneBase.Instance.showToast( ment );
		
		GetComponentInParent<LayoutShopThema>().SendMessage( "updateButtons" );		
	}
}
