/*
 * Offers one tier of a paid package inside a PopupInapp. It picks the tier from the user's
 * adventure size and retires the offer when too few tiers remain. OnEnable sets mCodeIndex, which
 * onBuy later turns into a product code, fills both labels and loads the background from the last
 * asset bundle; OnDisable drops that sprite. The check sprite mirrors a stored per-index
 * not-visible flag that onNotVisible flips.
 */
using System;
using UnityEngine;
public class InappAdventure : MonoBehaviour
{
    public UI2DSprite mSpriteBg;
    public UISprite mSpriteCheck;
    public UILabel mLabelText1;
    public UILabel mLabelText2;
    private int mIndex;
    private int mCodeIndex;
    
    /// <summary>
    /// CODES and GEMS are parallel, so the entry at mCodeIndex in each describes the same tier and
    /// both arrays need the same length and order.
    /// </summary>
    private string[] CODES = new string[]{ "bless_trip_1_16500", "bless_trip_2_16500", "bless_trip_3_16500", "bless_trip_4_16500"};
    private string[] GEMS = new string[]{ "800", "900", "1,000", "1,200" };

    void Start()
    {
        mIndex = 4;
        bool notVisible = Singleton<UserInfoManager>.Instance.getInappNotVisible(mIndex);
        mSpriteCheck.gameObject.SetActive(notVisible);
    }

    void OnEnable()
    {
        int cnt = 5 - Singleton<UserInfoManager>.Instance.getAdventureSize(); //확장가능횟수

        if (cnt <= 1) //~회 확장까지만 판매
        {
            Singleton<UserInfoManager>.Instance.setInappPackageEnable(mIndex, false);
            GetComponentInParent<PopupInapp>().SendMessage("onClose");
            Singleton<EventManager>.Instance.refresh();
        }
        else
        {
            // Tier index is CODES.Length + 1 - cnt, which is 5 - cnt here. Adventure size 1 gives
            // cnt 4 and index 1 (CODES[1], GEMS[1]); size 3 gives cnt 2 and index 3, the last
            // entry.
            mCodeIndex = CODES.Length + 1 - cnt;

            mLabelText1.text = String.Format(Localization.Get("STRING_INAPP1", true), cnt);
            mLabelText2.text = String.Format(Localization.Get("STRING_INAPP2", true), GEMS[mCodeIndex]);
        }

        // The last bundle in the list holds the offer art. If it is not loaded, bundle is null and
        // the next line throws.
        string filename = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_FILES.Length - 1);
        AssetBundle bundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
        mSpriteBg.sprite2D = bundle.LoadAsset("package_5", typeof(Sprite)) as Sprite;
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
        // The sprite is toggled before the save, so the stored flag matches what is shown after
        // the click.
        mSpriteCheck.gameObject.SetActive(!mSpriteCheck.gameObject.activeSelf);
        Singleton<UserInfoManager>.Instance.setInappNotVisible(mIndex, mSpriteCheck.gameObject.activeSelf);
    }

}
