/*
 * Draws one character icon in the skin shop's left list and forwards taps to LayoutShopSkin.
 * setItem grays the icon and disables its button when the database has no such character, and
 * OnEnable restores the color and the button once the character exists.
 */
using UnityEngine;

public class PrefabShopSkinLeftItem : MonoBehaviour {
	public UISprite mSpriteNew;
	public UISprite mSpriteIcon;
	public int	mChIndex;
	
	void OnEnable() {
		Singleton<EventManager>.Instance.refreshNotification += updateItem;
		if( Singleton<DBManager>.Instance.selectCharecter(mChIndex) != null ) {
			mSpriteNew.color = Color.white;
			mSpriteIcon.color = Color.white;
			GetComponent<UIButton>().enabled = true;
		}
	}
	
	void OnDisable() {
		Singleton<EventManager>.Instance.refreshNotification -= updateItem;
	}
	
	private void updateItem() {
		mSpriteNew.gameObject.SetActive(false);
		DataShopSkin data = Singleton<JsonDataManager>.Instance.getShopSkinInfo(mChIndex);
		// The new badge shows if any skin of this character is flagged new and not yet bought; the
		// loop stops at the first match.
		for( int i=0; i<data.infos.Length; ++i ) {
			if( data.infos[i].isnew && !Singleton<UserInfoManager>.Instance.getBuySkin(mChIndex,i) ) {
				mSpriteNew.gameObject.SetActive(true);
				break;
			}
		}
	}
	
	public void setItem( int chIndex ) {
		mChIndex = chIndex;
		mSpriteIcon.spriteName = "ch" + (mChIndex+1);
		if( Singleton<DBManager>.Instance.selectCharecter(mChIndex) == null ) {
			mSpriteNew.color = Color.gray;
			mSpriteIcon.color = Color.gray;
			GetComponent<UIButton>().enabled = false;
		}
		updateItem();
	}
	
	public void onTouch() {
		GetComponentInParent<LayoutShopSkin>().SendMessage( "onTouchLeftItem", this );
	}
}
