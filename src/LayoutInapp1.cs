/*
 * Shows the in-app package sold under "rubyparty30_5500". When the package is already owned, each
 * enable swaps its text, hides the buy button and shows how many whole days remain. It reports
 * itself to the parent PopupInapp whenever it is enabled. Buying closes that popup.
 */
using System;
using UnityEngine;

public class LayoutInapp1 : MonoBehaviour
{
    public UI2DSprite mSpriteBg;
    public GameObject mBtnBuy;
    public UILabel mLabelLeftDay;
    public UILabel mLabelText;

	// Use this for initialization
	void Start ()
	{
	    // The background sprite is loaded from the SPECITEMS_13 asset bundle. That bundle must
	    // already be loaded in AssetBundleManager.
	    string filename = Strings.getAssetBundleFile(ATLAS.SPECITEMS_13);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
        mSpriteBg.sprite2D = assetBundle.LoadAsset("box_package_1", typeof(Sprite)) as Sprite;
	}

    void OnEnable()
    {
        GetComponentInParent<PopupInapp>().SendMessage("enableLayout", this);

        // Everything below runs only for owners; non-owners keep the default text and the buy
        // button.
        if (Singleton<UserInfoManager>.Instance.getInappBuy("rubyparty30_5500"))
        {
            mLabelText.text = Localization.Get("TEST_LAYOUT_INAPP");

            string lastday = Singleton<UserInfoManager>.Instance.getEveryDayEndTime();

            // An empty end time skips the day counter and leaves only the text swap.
            if (!string.Empty.Equals(lastday))
            {
                DateTime everyday = DateTime.Parse(lastday);
                TimeSpan time = everyday.Subtract(Singleton<TimeManager>.Instance.Date);

                if (time.TotalDays > 0)
                {

                    // Days are truncated. An end time 10.7 days ahead shows "D-10/30", with the
                    // number colored.
                    mLabelLeftDay.text = string.Format("D-[70ca70]{0}[-]/30", ((int)time.TotalDays).ToString());
                }
                else
                {
                    // Once no time remains, the day label is left as it was and the text changes
                    // instead.
                    mLabelText.text = Localization.Get("TEST_LAYOUT_INAPP_PLUS");
                }
            }

            mBtnBuy.SetActive(false);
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
		// The popup is closed right after the purchase request. It does not wait for the purchase
		// result.
		Singleton<Day7InappManager>.Instance.InappPurchase("rubyparty30_5500");

        GetComponentInParent<PopupInapp>().SendMessage("onClose");
	}
}
