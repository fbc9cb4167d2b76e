/*
 * Shows a character icon named "ch" plus a one-based index, so chIndex 0 gives "ch1". It also
 * shows an end mark when the adventure has ended.
 */
using UnityEngine;

public class PrefabAdventureMapIcon : MonoBehaviour {

	public UISprite mSpriteIcon;
	public UISprite mSpriteEndMark;

	public void setData(DBCharecter chData) {
		mSpriteIcon.spriteName = "ch" + (chData.chIndex + 1);

		if (chData.status == Integers.CH_ADVENTURE_END) {
			mSpriteEndMark.gameObject.SetActive(true);
		}
	}
}
