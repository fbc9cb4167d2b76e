/*
 * Shows a purchase panel with three gift-box offers and a "don't show again" checkbox. Each time
 * it is enabled, it locks the offers the user has already bought and loads its background sprite
 * from the in-app asset bundle. The sprite reference is cleared when the panel is disabled. Buying
 * or closing asks the parent PopupInapp to close.
 */
using UnityEngine;

public class InappLevelPackage : MonoBehaviour {

    /// <summary>
    /// Index i lines up with mBtnBuy, mBuyText and mBuyLock, and with the numeric names of the buy
    /// buttons.
    /// </summary>
    private string[] CODES = new string[3] {"giftbox_lv2_11000", "giftbox_lv3_33000", "giftbox_lv4_110000"};

    public UI2DSprite   mSpriteBg;
    public UISprite     mSpriteCheck;
    public UIButton[]   mBtnBuy;
    public GameObject[] mBuyText;
    public GameObject[] mBuyLock;

    private int         mIndex;

    void Start ()
    {
        // The object's name must be integer text, or int.Parse throws; it keys the saved checkbox
        // state.
        mIndex = int.Parse (gameObject.name);
        bool notVisible = Singleton<UserInfoManager>.Instance.getInappNotVisible (mIndex);
        mSpriteCheck.gameObject.SetActive (notVisible);
    }

    void OnEnable ()
    {
        for (int i = 0; i < CODES.Length; i++)
        {
            if (Singleton<UserInfoManager>.Instance.getInappBuy (CODES [i]))
            {
                mBtnBuy [i].enabled = false;
                mBuyText [i].SetActive (false);
                mBuyLock [i].SetActive (true);
            }
        }

        string file = Strings.getAssetBundleFile (Integers.ASSETBUNDLE_INAPP);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle (file);
        mSpriteBg.sprite2D = assetBundle.LoadAsset ("package_2", typeof(Sprite)) as Sprite;
    }

    void OnDisable ()
    {
        mSpriteBg.sprite2D = null;
    }

    public void    onBuy (GameObject sender)
    {
        // A sender named "2" buys CODES[2], so button names must stay within 0 to 2.
        int     index = int.Parse (sender.name);
        Singleton<Day7InappManager>.Instance.InappPurchase (CODES [index]);
        GetComponentInParent<PopupInapp> ().SendMessage ("onClose");
    }

    public void    onClose ()
    {
        GetComponentInParent<PopupInapp> ().SendMessage ("onClose");
    }

    public void    onNotVisible ()
    {
        mSpriteCheck.gameObject.SetActive (!mSpriteCheck.gameObject.activeSelf);
        // Saves the state after the toggle, so a checkmark that is now showing stores true.
        Singleton<UserInfoManager>.Instance.setInappNotVisible (mIndex, mSpriteCheck.gameObject.activeSelf);
    }
}
