/*
 * Shows one news card at a time, either a built building or a building story with two characters,
 * and queues any news that arrives while a card is open or still waiting. addQueueNews either
 * shows the item at once or enqueues it. Each showNews overload fills its panel, activates the
 * popup and disables the Next button while the open animation plays. onAnimationEnd re-enables the
 * button, and onNext shows the next queued item or hides the popup when the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupNews : Layer
{
    //media
    public GameObject mBuild;
    public GameObject mCans;
    //build
    public UI2DSprite mSpriteBuild;
    public UILabel mLabelBuildTitle;
    //can
    public UI2DSprite mSpriteCanBuild;
    public UI2DSprite mSpriteCh1;
    public UI2DSprite mSpriteCh2;
    public UILabel mLabelCanTitle;

    public Animation mAnimation;
    public UIButton mBtnNext;

    /// <summary>
    /// Holds pending items as plain objects. Only DataBuildInfo and DBBuildStory are shown; items
    /// of any other type are dropped without showing anything.
    /// </summary>
    private Queue mDatas = new Queue();

    void Awake()
    {
        isStatic = true;
        this.backKeyEnable = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    public override void onEndLayer()
    {
        // The layer's end hook only unlocks the Next button, so it neither closes the popup nor
        // skips queued news.
        onAnimationEnd();
    }

    public void addQueueNews(object data)
    {
        // Checking the queue as well as activeSelf keeps arrival order: an item is shown directly
        // only when nothing is on screen and nothing is waiting.
        if (this.mDatas.Count > 0 || this.gameObject.activeSelf)
        {
            mDatas.Enqueue(data);
        }
        else
        {
            if (data is DataBuildInfo)
            {
                showNews((DataBuildInfo)data);
            }
            else if (data is DBBuildStory)
            {
                showNews((DBBuildStory)data);
            }
        }
    }

    public void showNews(DataBuildInfo buildInfo)
    {
        int usingThema = Singleton<UserInfoManager>.Instance.getThemaUse();
        string assetName = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_THEMAS[usingThema]);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetName);

        // The building sprite comes from the asset bundle of the theme the user currently has in
        // use, looked up by index in ASSETBUNDLE_THEMAS.
        this.mSpriteBuild.sprite2D = assetBundle.LoadAsset(buildInfo.image, typeof(Sprite)) as Sprite;
        this.mSpriteBuild.MakePixelPerfect();
        // Doubled line breaks in the name are collapsed to single ones for the title.
        this.mLabelBuildTitle.text = buildInfo.name.Replace("\n\n", "\n");
        this.mBuild.SetActive(true);
        this.mCans.SetActive(false);

        this.gameObject.SetActive(true);
        // Next stays disabled until onAnimationEnd, so the player can't advance during the open
        // animation.
        this.mBtnNext.enabled = false;
        this.mAnimation.Play("news_build_open");
    }


    public void showNews(DBBuildStory data)
    {
        int usingThema = Singleton<UserInfoManager>.Instance.getThemaUse();
        string assetName = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_THEMAS[usingThema]);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetName);
        // Character sprites come from a second bundle, separate from the theme bundle that
        // supplies the building image.
        assetName = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
        AssetBundle characterAssetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetName);

        this.mLabelCanTitle.text = data.title;
        // Character indexes are zero-based and the sprite names are one-based, so chIndexOne 0
        // gives "ch1_b_1".
        string path1 = string.Format("ch{0:D}_b_1", data.chIndexOne + 1);
        string path2 = string.Format("ch{0:D}_b_1", data.chIndexTwo + 1);
        this.mSpriteCh1.sprite2D = characterAssetBundle.LoadAsset(path1, typeof(Sprite)) as Sprite;
        this.mSpriteCh1.MakePixelPerfect();
        // The scale is applied after pixel-perfect sizing, so each character shows at 70% of its
        // native size.
        this.mSpriteCh1.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        this.mSpriteCh2.sprite2D = characterAssetBundle.LoadAsset(path2, typeof(Sprite)) as Sprite;
        this.mSpriteCh2.MakePixelPerfect();
        this.mSpriteCh2.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        // The building is looked up by index and category to get its image name in the theme
        // bundle.
        DataBuildInfo buildInfo = Singleton<JsonDataManager>.Instance.getBuildInfo(data.buildIndex, data.buildCategory);
        this.mSpriteCanBuild.sprite2D = assetBundle.LoadAsset(buildInfo.image, typeof(Sprite)) as Sprite;
        
        this.mBuild.SetActive(false);
        this.mCans.SetActive(true);
        this.gameObject.SetActive(true);
        this.mBtnNext.enabled = false;
        this.mAnimation.Play("news_story_open");
    }

    public void onNext()
    {
        // Each Next press shows exactly one queued item; the popup hides only once the queue is
        // empty.
        if (this.mDatas.Count > 0)
        {
            object data = this.mDatas.Dequeue();
            if (data is DataBuildInfo)
            {
                showNews((DataBuildInfo)data);
            }
            else if (data is DBBuildStory)
            {
                showNews((DBBuildStory)data);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void onAnimationEnd()
    {
        this.mBtnNext.enabled = true;
    }
}
