/*
 * Purchase dialog for the first level of a town building. popup looks up level 1 of the category
 * and shows its price, currency icon and themed image, storing an optional callback. onBuy charges
 * gold or gems, records level 1 for the category and reports the building's quest. Whether or not
 * the purchase went through, it then runs the callback and closes.
 */
using UnityEngine;


public class PopupBuildBuy : MonoBehaviour {

  public delegate void Notification();
  /// <summary>
  /// Invoked by onBuy after either outcome; PopupBuildInfo passes its layout refresh here.
  /// </summary>
  public Notification mBuyNotification;

  public UILabel mLabelGold;
  public UILabel mLabelText;

  public UISprite sp_icon;
  public UI2DSprite mSpriteBuild;

  private int mBuildCategory;
  private DataBuildInfo mBuildInfo;

  public PopupBuildBuy()
  {
  }
  
  public void popup(int buildCategory, Notification buyNotification = null)
  {
    mBuildCategory = buildCategory;
    mBuyNotification = buyNotification;

    // Level 1 is always looked up, so this dialog prices only the first build.
    mBuildInfo = Singleton<JsonDataManager>.Instance.getBuildInfo(mBuildCategory, 1);
    if (mBuildInfo.currency == Integers.CURRENCY_GOLD) {
      sp_icon.spriteName = "iteam_p0_f_2";
    }
    else if (mBuildInfo.currency == Integers.CURRENCY_GEM) {
      sp_icon.spriteName = "iteam_p0_f_3";
    }
    mLabelGold.text = mBuildInfo.price.ToString();
    mLabelText.text = string.Format(Localization.Get("MENT_BUILD_BUY"), mBuildInfo.name);

    int themaIndex = Singleton<UserInfoManager>.Instance.getThemaUse();

    // The image comes from the asset bundle of the theme the user currently has in use.
    string assetName = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_THEMAS[themaIndex]);
    AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetName);

    mSpriteBuild.sprite2D = assetBundle.LoadAsset(mBuildInfo.image, typeof(Sprite)) as Sprite;
    mSpriteBuild.MakePixelPerfect();
    // Drawn at native size, then halved.
    mSpriteBuild.transform.localScale = new Vector3(0.5f, 0.5f, 1); 
    gameObject.SetActive(true);
  }

  public void onClose()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    
    gameObject.SetActive(false);
  }

  public void onBuy()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    int currency = Singleton<UserInfoManager>.Instance.getGold();
    if (mBuildInfo.currency == 1) currency = Singleton<UserInfoManager>.Instance.getGold();
    else if (mBuildInfo.currency == 2) currency = Singleton<UserInfoManager>.Instance.getGem();
    // When currency is short, the guide popup opens instead of buying.
    if (currency < mBuildInfo.price)
    {
      SceneBase.Instance.popupGuide.popup();
    }
    else
    {
      if (mBuildInfo.currency == 1) {
        Singleton<UserInfoManager>.Instance.minusGold(mBuildInfo.price);
      }
      else if (mBuildInfo.currency == 2) {
        Singleton<UserInfoManager>.Instance.minusGem(mBuildInfo.price);
      }

      // Sets the category's level to 1.
      Singleton<UserInfoManager>.Instance.setTownBuildInfo(mBuildCategory, 1);
      
      SceneBase.Instance.showToast(string.Format(Localization.Get("MENT_BUY_COMPLETE"), mBuildInfo.name));

      Singleton<EventManager>.Instance.refresh();

      SceneBase.Instance.setQuestData(mBuildInfo.quest_id);

      IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("타운_" + mBuildInfo.name);
    }

    if (mBuyNotification != null) mBuyNotification();
    onClose();
  }
}
