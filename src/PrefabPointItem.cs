/*
 * Fills one character tile in the point shop. setChIndex loads the character art and class icon,
 * shows the point price, and blacks out the art when the database has no row for that character.
 * updateLayout checks the database again and switches the tint between black and near-white.
 * onTouch sends the character index to the parent PopupPointBuy.
 */
using UnityEngine;

public class PrefabPointItem : MonoBehaviour
{
	public UI2DSprite mSpriteCh;

	public UISprite mSpriteIcon;

	public UILabel mLabelPoint;

	private DataChInfo mDataChInfo;

	public void setChIndex(DataChInfo dataChInfo)
	{
		this.mDataChInfo = dataChInfo;
		string assetBundleFile = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
		AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetBundleFile);
		this.mSpriteCh.sprite2D = (assetBundle.LoadAsset(string.Format("ch{0:D}_b_1", this.mDataChInfo.chIndex + 1), typeof(Sprite)) as Sprite);
		this.mSpriteCh.MakePixelPerfect();
		this.mSpriteCh.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		this.mSpriteIcon.spriteName = string.Format("class_{0:D}", this.mDataChInfo.chclass);
		this.mLabelPoint.text = this.mDataChInfo.point_price.ToString();
		if (Singleton<DBManager>.Instance.selectCharecter(this.mDataChInfo.chIndex) == null)
		{
			// This only darkens the art; a black tile is brightened again only by updateLayout.
			this.mSpriteCh.color = new Color(0f, 0f, 0f);
		}
	}

	public void updateLayout()
	{
		if (Singleton<DBManager>.Instance.selectCharecter(this.mDataChInfo.chIndex) == null)
		{
			this.mSpriteCh.color = new Color(0f, 0f, 0f);
		}
		else
		{
			this.mSpriteCh.color = new Color(0.99609375f, 0.99609375f, 0.99609375f);
		}
	}

	public void onTouch()
	{
		base.GetComponentInParent<PopupPointBuy>().SendMessage("onTouchItem", this.mDataChInfo.chIndex);
	}
}
