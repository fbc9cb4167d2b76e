/*
 * Info layer for one town building category. It shows the current level's name, description and
 * themed image, plus one story tab per level index. Tabs up to the owned level switch the visible
 * story. Tapping a locked tab opens the purchase dialog, whose callback onBuildUpgrade reloads the
 * layout and tells the parent scene to upgrade the build. showStory refreshes the tabs and pushes
 * a Talk scene with the story file for the current language.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupBuildInfo : Layer {
  
  public GameObject mSpriteBg;
  public UILabel mLabelTitle;
  public UILabel mLabelDescription;
  public UI2DSprite mSpriteImage;
  public UI2DSprite mSpriteThemaBg;
  public BuildStoryTabButton[] mTabButtons;

  private DataBuildInfo mBuildInfo;
  private int mBuildCategory;
  private int mBuildLevel;

  public PopupBuildBuy mPopupBuildBoy;

  public PopupBuildInfo()
  {

  }

  public override void onEndLayer()
  {
    onClose();
  }

  public override void OnEnable()
  {
    base.OnEnable();
  }

  public void popupAnimation(int category)
  {
    gameObject.SetActive(true);
    mBuildCategory = category;
    updateLayout();
  }

  public void onClose()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    gameObject.SetActive(false);
  }
  
  private void updateLayout()
  {
    // The owned level, which also sets the boundary between enabled and locked tabs below.
    mBuildLevel = Singleton<UserInfoManager>.Instance.getTownBuildInfo(mBuildCategory);
    mBuildInfo = Singleton<JsonDataManager>.Instance.getBuildInfo(mBuildCategory, mBuildLevel);

    mLabelTitle.text = mBuildInfo.name;
    mLabelDescription.text = mBuildInfo.info;

    int themaIndex = Singleton<UserInfoManager>.Instance.getThemaUse();

    string assetName = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_THEMAS[themaIndex]);
    AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetName);

    mSpriteThemaBg.sprite2D = assetBundle.LoadAsset("bg_p12_1", typeof(Sprite)) as Sprite;
    mSpriteImage.sprite2D = assetBundle.LoadAsset(mBuildInfo.image, typeof(Sprite)) as Sprite;
    mSpriteImage.MakePixelPerfect();
    mSpriteImage.transform.localScale = new Vector3(1.5f, 1.5f, 1);

    for (int index = 0; index < mTabButtons.Length; index++)
    {
      // The tab index doubles as the level: each tab gets that level's name and its stored
      // stories.
      string stringName = Singleton<JsonDataManager>.Instance.getBuildInfo(mBuildCategory, index).name;
      List<DBBuildStory> stories = Singleton<DBManager>.Instance.selectBuildStory(mBuildCategory, index);
      if (index <= mBuildLevel)
      {
        mTabButtons[index].setData(stories, stringName, true);
      }
      else
      {
        mTabButtons[index].setData(stories, stringName, false);
      }
    }
    // Selects the first tab after each rebuild.
    onTab(mTabButtons[0].gameObject);
  }

  private void onBuildUpgrade()
  {
    updateLayout();
    GetComponentInParent<Scene>().SendMessage("upgradeBuild", mBuildCategory);
  }

  public void onTab(GameObject gameObject)
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    
    BuildStoryTabButton storyTabButton = gameObject.GetComponent<BuildStoryTabButton>();

    // An enabled tab is matched to its button by GameObject name; the chosen label turns white and
    // the rest a darker color.
    if (storyTabButton.mEnable == true)
    {
      for(int index = 0; index < mTabButtons.Length; index ++)
      {
        if (mTabButtons[index].name.Equals(gameObject.name))
        {
          mTabButtons[index].onShow();
          mTabButtons[index].GetComponentInChildren<UILabel>().color = new Color(1f, 1f, 1f);
        }
        else
        {
          mTabButtons[index].onHide();
          mTabButtons[index].GetComponentInChildren<UILabel>().color = new Color(0.31372549f, 0.13725491f, 0.039215688f);
        }
      }
    }
    else
    {
      // A locked tab opens the buy dialog with onBuildUpgrade as its callback.
      mPopupBuildBoy.popup(mBuildCategory, onBuildUpgrade);
    }
  }

  /// <summary>
  /// The sender must be a DBBuildStory. The tabs are refreshed before the Talk scene is pushed.
  /// </summary>
  private void showStory(object sender)
  {
    GetComponentInParent<Scene>().SendMessage("showStory", mBuildCategory);
    for (int index = 0; index < mTabButtons.Length; index++)
      mTabButtons[index].refresh();

    DBBuildStory info = (DBBuildStory)sender;

    Singleton<AudioManager>.Instance.Play("e_1");

    dontRemoveOnce = true;

    Dictionary<string, object> data = new Dictionary<string, object>();
    // The story path is Xml, then the language folder, then the story's file name.
    data.Add("filepath", "Xml/" + SceneBase.LANGUAGE_TYPE + "/" + info.filename);

    Singleton<SceneManager>.Instance.action(SceneManager.ACTION_PUSHFORADD, "Talk", data);
  }
}
