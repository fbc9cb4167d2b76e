/*
 * Offers one tier of an incubator-slot package in a PopupInapp, choosing the tier from the stored
 * incubator upgrade value and retiring the offer once too few tiers remain. OnEnable sets
 * mCodeIndex for onBuy, fills the count and gold labels and loads the background from the last
 * asset bundle. OnDisable clears that sprite, and onNotVisible flips and stores the check state.
 */
using System;
using UnityEngine;
public class InappIncubator : MonoBehaviour
{
    public UI2DSprite mSpriteBg;
    public UISprite mSpriteCheck;
    public UILabel mLabelText1;
    public UILabel mLabelText2;
    private int mIndex;
    private int mCodeIndex;
    
    private string[] CODES = new string[] { "bless_incuslot_1_9900", "bless_incuslot_2_9900", "bless_incuslot_3_9900"};
    private string[] GOLDS = new string[]{ "10,000", "12,000", "17,000" };

    void Start()
    {
        mIndex = 5;
        bool notVisible = Singleton<UserInfoManager>.Instance.getInappNotVisible(mIndex);
        mSpriteCheck.gameObject.SetActive(notVisible);
    }

    void OnEnable()
    {
        // The upgrade value read for 4, plus one, is subtracted from 5. Value 0 gives cnt 4, value
        // 2 gives cnt 2, and value 3 or more gives cnt 1 or less, which retires the offer.
        int cnt = 5 - (Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(4) + 1); //확장가능횟수

        if (cnt <= 1) //~회 확장까지만 판매
        {
            Singleton<UserInfoManager>.Instance.setInappPackageEnable(mIndex, false);
            GetComponentInParent<PopupInapp>().SendMessage("onClose");
            Singleton<EventManager>.Instance.refresh();
        }
        else
        {
            // With three CODES this reduces to 4 - cnt, which equals the upgrade value: cnt 4, 3
            // and 2 map to indices 0, 1 and 2 in both CODES and GOLDS.
            mCodeIndex = CODES.Length + 1 - cnt;

            mLabelText1.text = String.Format(Localization.Get("STRING_INAPP3", true), cnt);
            mLabelText2.text = String.Format(Localization.Get("STRING_INAPP4", true), GOLDS[mCodeIndex]);
        }

        string filename = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_FILES.Length - 1);
        AssetBundle bundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
        mSpriteBg.sprite2D = bundle.LoadAsset("package_6", typeof(Sprite)) as Sprite;
    }

    void OnDisable()
    {
        mSpriteBg.sprite2D = null;
    }

    public void onBuy()
    {
        Singleton<Day7InappManager>.Instance.InappPurchase(CODES[mCodeIndex]);
        GetComponentInParent<PopupInapp>().SendMessage("onClose");
    }

    public void onClose()
    {
        GetComponentInParent<PopupInapp>().SendMessage("onClose");
    }

    public void onNotVisible()
    {
        mSpriteCheck.gameObject.SetActive(!mSpriteCheck.gameObject.activeSelf);
        Singleton<UserInfoManager>.Instance.setInappNotVisible(mIndex, mSpriteCheck.gameObject.activeSelf);
    }

}
