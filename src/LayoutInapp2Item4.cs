/*
 * Shows the fourth gift box product ("giftbox_lv4_110000"). On enable it reports to LayoutInapp2
 * and hides the buy button if the product is owned. Buying requests the purchase and closes the
 * parent PopupInapp.
 */
using UnityEngine;

public class LayoutInapp2Item4 : MonoBehaviour
{
    public UI2DSprite mSpriteBg;
    public GameObject mBtnBuy;

    public UIToggledObjects mToggles;

    // Use this for initialization
    void Start()
    {
        string filename = Strings.getAssetBundleFile(ATLAS.SPECITEMS_13);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
        mSpriteBg.sprite2D = assetBundle.LoadAsset("box_package_2_4", typeof(Sprite)) as Sprite;
    }

    void OnEnable()
    {
        GetComponentInParent<LayoutInapp2>().SendMessage("enableLayout", this);

        if (Singleton<UserInfoManager>.Instance.getInappBuy("giftbox_lv4_110000"))
        {
            mBtnBuy.SetActive(false);
            // This adds the button to the toggle's deactivate list, so tab switching keeps it
            // hidden. The add runs on every enable that finds the product owned.
            mToggles.deactivate.Add(mBtnBuy);
        }
    }

    void OnDisable()
    {

    }

    private void updateLayout()
    {
    }

	public void onBuy()
	{
		// The purchase is requested and the popup closes at once, without waiting for the result.
		Singleton<Day7InappManager>.Instance.InappPurchase("giftbox_lv4_110000");

        GetComponentInParent<PopupInapp>().SendMessage("onClose");
	}

}
