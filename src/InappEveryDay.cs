/*
 * Presents a single fixed-product offer in a PopupInapp. Its background is loaded from Resources
 * rather than an asset bundle, its not-visible toggle is indexed by the object's integer name, and
 * its handlers close through the parent popup.
 */
using UnityEngine;

public class InappEveryDay : MonoBehaviour
{
    public UI2DSprite mSpriteBg;
    public UISprite mSpriteCheck;
    private int mIndex;

    void Start()
    {
        mIndex = int.Parse(gameObject.name);
        bool notVisible = Singleton<UserInfoManager>.Instance.getInappNotVisible(mIndex);
        mSpriteCheck.gameObject.SetActive(notVisible);
    }

    void OnEnable()
    {
        // Resources.Load returns null when no asset is at that path, so the background is then
        // left empty rather than throwing.
        mSpriteBg.sprite2D = UnityEngine.Resources.Load("Background/package_3", typeof(Sprite)) as Sprite;
    }

    void OnDisable()
    {
        mSpriteBg.sprite2D = null;
    }

    public void onBuy()
    {
        Singleton<Day7InappManager>.Instance.InappPurchase("rubyparty30_5500");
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
