/*
 * Shows a panel for the single offer "giftbox_lv1_5500", with its own "don't show again" checkbox.
 * The checkbox is keyed by the integer parsed from this object's name. Its background sprite is
 * loaded from the in-app asset bundle each time it is enabled and released when it is disabled.
 */
using UnityEngine;

public class InappLowLevel : MonoBehaviour {

    public UI2DSprite   mSpriteBg;
    public UISprite     mSpriteCheck;

    private int         mIndex;

    void Start ()
    {
        mIndex = int.Parse (gameObject.name);
        bool    notVisible = Singleton<UserInfoManager>.Instance.getInappNotVisible (mIndex);
        mSpriteCheck.gameObject.SetActive (notVisible);
    }

    void OnEnable ()
    {
        string file = Strings.getAssetBundleFile (Integers.ASSETBUNDLE_INAPP);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle (file);
        // The bundle is fetched on every enable because OnDisable drops the sprite reference.
        mSpriteBg.sprite2D = assetBundle.LoadAsset ("package_1", typeof(Sprite)) as Sprite;
    }

    void OnDisable ()
    {
        mSpriteBg.sprite2D = null;
    }

    public void    onBuy ()
    {
        Singleton<Day7InappManager>.Instance.InappPurchase ("giftbox_lv1_5500");
        // The popup is closed straight after the purchase call, without waiting for its result.
        GetComponentInParent<PopupInapp> ().SendMessage ("onClose");
    }

    public void    onClose ()
    {
        GetComponentInParent<PopupInapp> ().SendMessage ("onClose");
    }

    public void    onNotVisible ()
    {
        mSpriteCheck.gameObject.SetActive (!mSpriteCheck.gameObject.activeSelf);
        Singleton<UserInfoManager>.Instance.setInappNotVisible (mIndex, mSpriteCheck.gameObject.activeSelf);
    }
}
