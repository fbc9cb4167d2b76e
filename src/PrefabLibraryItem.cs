/*
 * Fills one character tile in the library. setChIndex loads the character art and class icon, then
 * reads the character's database row. A null row blacks out the art, disables the button and hides
 * the check mark; an isNew row shows the mark. onTouch clears isNew in the database, hides the
 * mark, and forwards the character index to the parent SceneLibrary.
 */
using UnityEngine;

public class PrefabLibraryItem : MonoBehaviour
{
	public UI2DSprite mSpriteCh;

	public UISprite mSpriteIcon;

	public GameObject mObjectCheck;

	public UILabel mLabelName;

	private DataChInfo mChInfo;

	private DBCharecter mCharecter;

	public void setChIndex(DataChInfo chInfo)
	{
		this.mChInfo = chInfo;
		string assetBundleFile = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
		AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetBundleFile);
		// Sprite names are one-based: chIndex 0 loads "ch1_b_1". The sprite is made pixel-perfect,
		// then scaled to 0.4.
		this.mSpriteCh.sprite2D = (assetBundle.LoadAsset(string.Format("ch{0:D}_b_1", this.mChInfo.chIndex + 1), typeof(Sprite)) as Sprite);
		this.mSpriteCh.MakePixelPerfect();
		this.mSpriteCh.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		this.mSpriteIcon.spriteName = string.Format("class_{0:D}", this.mChInfo.chclass);
		this.mLabelName.text = this.mChInfo.name;
		this.mCharecter = Singleton<DBManager>.Instance.selectCharecter(this.mChInfo.chIndex);
		if (this.mCharecter == null)
		{
			base.GetComponent<UIButton>().enabled = false;
			this.mObjectCheck.SetActive(false);
			this.mSpriteCh.color = new Color(0f, 0f, 0f);
		}
		else if (this.mCharecter.isNew)
		{
			this.mObjectCheck.SetActive(true);
		}
		else
		{
			this.mObjectCheck.SetActive(false);
		}
	}

	public void onTouch()
	{
		// The check mark is visible only for an isNew row, so the database is written only when
		// there is a flag to clear.
		if (this.mObjectCheck.activeSelf)
		{
			this.mCharecter = Singleton<DBManager>.Instance.selectCharecter(this.mChInfo.chIndex);
			this.mCharecter.isNew = false;
			Singleton<DBManager>.Instance.update(this.mCharecter);
			this.mObjectCheck.SetActive(false);
		}
		base.GetComponentInParent<SceneLibrary>().SendMessage("onTouchItem", this.mChInfo.chIndex);
	}
}
