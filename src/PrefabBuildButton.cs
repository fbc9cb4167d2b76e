using UnityEngine;

public class PrefabBuildButton : MonoBehaviour {

	public UISprite 					mSpriteIcon1;
	public UISprite 					mSpriteIcon2;
	public UILabel 						mLabelName;
	public UIButton						mButton;
	public GameObject					mNew;
	public GameObject					mDisable;

	private DBBuildStory mBuildStoryData;

	/// <summary>
	/// Sprite names count from 1; a closed story disables the button and shows the dim overlay.
	/// </summary>
	public void setData(DBBuildStory data) {
		mBuildStoryData = data;
		mSpriteIcon1.spriteName = string.Format("ch{0:D}", mBuildStoryData.chIndexOne + 1);
		mSpriteIcon2.spriteName = string.Format("ch{0:D}", mBuildStoryData.chIndexTwo + 1);

		mLabelName.text = mBuildStoryData.title;

		if (mBuildStoryData.isNew) {
			mNew.SetActive(true);
		}else {
			mNew.SetActive(false);
		}

		if (mBuildStoryData.isOpen) {
			mDisable.SetActive(false);
			mButton.enabled = true;
		}else{
			mButton.enabled = false;
			mDisable.SetActive(true);
		}
	}

	/// <summary>
	/// Clears the new flag and stores it once before the story opens.
	/// </summary>
	public void onShow() {

		if (mBuildStoryData.isNew) {
			mBuildStoryData.isNew = false;
			mNew.SetActive(false);
			Singleton<DBManager>.Instance.update(mBuildStoryData);
		}


		GetComponentInParent<PopupBuildInfo>().SendMessage("showStory", mBuildStoryData);
	}


}
