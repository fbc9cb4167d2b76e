/*
 * Drives one tab of build stories: setData fills the tab's buttons, lock and new badge, refresh
 * recomputes the badge from the stored list, and onShow and onHide swap the tab sprite and show or
 * hide the content.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildStoryTabButton : MonoBehaviour {
	public UILabel mLabelName;
	public UIButton mButton;
	public GameObject mLock;
	public GameObject mContent;
	public PrefabBuildButton[] mButtons;
	public GameObject mSpriteNew;
	private List<DBBuildStory> mDatas;

	public bool mEnable = false;

	public void setData(List<DBBuildStory> datas, string title, bool enable) {
		mDatas = datas;
		mEnable = enable;

		mButton.normalSprite = "tap_p17_off";
		mButton.pressedSprite = "tap_p17_off";
		mLabelName.text = title;
		bool isNew = false;
		// Fills mButtons by position, so there must be at least as many buttons as entries; extra
		// buttons keep whatever they showed before.
		for (int i = 0; i < datas.Count; i++) {
			mButtons[i].setData(datas[i]);
			if (datas[i].isNew){
				isNew = true;
			}
		}
		mLock.SetActive(!enable);
		mSpriteNew.SetActive(isNew);
	}
	
	public void refresh() {
		bool isNew = false;
		// Reads the list stored by setData, which must run first.
		for (int i = 0; i < mDatas.Count; i++) {
			if (mDatas[i].isNew){
				isNew = true;
			}
		}
		mSpriteNew.SetActive(isNew);
	}
	
	public void onShow() {
		mButton.normalSprite = "tap_p17_on";
		mButton.pressedSprite = "tap_p17_on";
		mContent.SetActive(true);
	}
	
	public void onHide() {
		mButton.normalSprite = "tap_p17_off";
		mButton.pressedSprite = "tap_p17_off";
		mContent.SetActive(false);
	}
}
