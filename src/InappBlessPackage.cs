/*
 * Sells three fixed packages side by side inside a PopupInapp, locking the buy slot of each one
 * that UserInfoManager already records as bought. The object's own name is parsed as its
 * not-visible index, and each buy button's name as its index into CODES, so both names must be
 * integer text or int.Parse throws. OnEnable also loads the background from the last asset bundle,
 * and OnDisable clears it.
 */
using UnityEngine;

public class InappBlessPackage : MonoBehaviour
{
    public UI2DSprite mSpriteBg;
    public UISprite mSpriteCheck;
    public UIButton[] mBtnBuy;
    public GameObject[] mBuyText;
    public GameObject[] mBuyLock;
    private int mIndex;

    private string[] CODES = new string[] { "bless_point_33000", "bless_ruby_33000", "bless_crang_33000"};

    void Start()
    {
        mIndex = int.Parse(gameObject.name);
        bool notVisible = Singleton<UserInfoManager>.Instance.getInappNotVisible(mIndex);
        mSpriteCheck.gameObject.SetActive(notVisible);
    }

    void OnEnable()
    {
        // mBtnBuy, mBuyText and mBuyLock are read at the same i as CODES, so each needs at least
        // CODES.Length entries. Nothing here unlocks a slot again once it is locked.
        for(int i = 0 ; i < CODES.Length ; i++)
        {
            if(Singleton<UserInfoManager>.Instance.getInappBuy(CODES[i]))
            {
                mBtnBuy[i].enabled = false;
                mBuyText[i].SetActive(false);
                mBuyLock[i].SetActive(true);
            }
        }

        string filename = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_FILES.Length - 1);
        AssetBundle bundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
        mSpriteBg.sprite2D = bundle.LoadAsset("package_4", typeof(Sprite)) as Sprite;
    }

    void OnDisable()
    {
        mSpriteBg.sprite2D = null;
    }

    public void onBuy(GameObject sender)
    {
        // A sender named "2" buys CODES[2]; a name outside 0 to 2 throws before any purchase
        // starts.
        int id = int.Parse(sender.name);
        Singleton<Day7InappManager>.Instance.InappPurchase(CODES[id]);
        GetComponentInParent<PopupInapp>().SendMessage("onClose");
    }

    public void onClose()
    {
        GetComponentInParent<PopupInapp>().SendMessage("onClose");
    }

    public void onNotVisible()
    {
        mSpriteCheck.gameObject.SetActive(!mSpriteCheck.gameObject.activeSelf);
        Singleton<UserInfoManager>.Instance.setInappNotVisible(mIndex,mSpriteCheck.gameObject.activeSelf);
    }

}
