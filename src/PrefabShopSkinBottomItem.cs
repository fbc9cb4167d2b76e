/*
 * Draws one skin tile in the skin shop's bottom list and forwards taps to the parent
 * LayoutShopSkin. setItem draws from saved ownership. While the tile is enabled, each
 * refreshNotification reloads the skin data by the stored character and skin index and redraws it.
 */
using UnityEngine;

public class PrefabShopSkinBottomItem : MonoBehaviour {
	public UI2DSprite	mSpriteBg;
	public UISprite		mSpriteNew;
	public UISprite		mSpriteLock;
	public UISprite		mSpriteIcon;
	public UILabel		mLabelName;
	
	public int			mChIndex;
	public int			mSkinIndex;
	public DataShopSkin.SkinInfo mSkinInfo;
	
	void OnEnable() {
		Singleton<EventManager>.Instance.refreshNotification += updateItem;
	}
	
	/// <summary>
	/// Unsubscribing keeps disabled tiles from redrawing on refresh.
	/// </summary>
	void OnDisable() {
		Singleton<EventManager>.Instance.refreshNotification -= updateItem;
	}
	
	private void updateItem() {
		DataShopSkin data = Singleton<JsonDataManager>.Instance.getShopSkinInfo(mChIndex);
		setItem( mChIndex, mSkinIndex, data.infos[mSkinIndex] );
	}
	
	public void setItem( int chIndex, int skinIndex, DataShopSkin.SkinInfo skinInfo ) {
		mChIndex = chIndex;
		mSkinIndex = skinIndex;
		mSkinInfo = skinInfo;
		mLabelName.text = mSkinInfo.title;
		mSpriteIcon.spriteName = mSkinInfo.icon;
		mSpriteNew.gameObject.SetActive( mSkinInfo.isnew );
		// An owned skin hides both the lock and the new badge and uses the box_costume1_1
		// background; otherwise the lock shows and the badge follows isnew.
		if( Singleton<UserInfoManager>.Instance.getBuySkin(mChIndex,mSkinIndex) ) {
			mSpriteLock.gameObject.SetActive(false);
			mSpriteNew.gameObject.SetActive(false);
			mSpriteBg.sprite2D = Resources.Load( "Scene/Shop/box_costume1_1", typeof(Sprite) ) as Sprite;
		} else {
			mSpriteLock.gameObject.SetActive(true);
			mSpriteBg.sprite2D = Resources.Load( "Scene/Shop/box_costume1_2", typeof(Sprite) ) as Sprite;
		}
	}
	
	public void onTouch() {
		GetComponentInParent<LayoutShopSkin>().SendMessage( "onTouchBottomItem", this );
	}
}
