/*
 * Plays the opening story scene. Awake reads ten localized message texts and assigns sprites from
 * three asset bundles to the scene's sprite widgets. onMessageUpdate steps through the messages
 * and fades each one in, and onAnimationEnd marks the prologue as seen and replaces this scene
 * with the Incubator, passing a "quest" entry. The back key is ignored for the whole scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePrologue : Scene {
    /// <summary>
    /// Index of the next message to show; it starts at 0 and only increases.
    /// </summary>
    private int mMessageIndex;

    public UILabel mLabelMessage;
    public TweenAlpha mTweenAlpha;

    public UI2DSprite mSpriteBg;
    public UI2DSprite mSpriteMap;
    public UI2DSprite mSpriteCh1;
    public UI2DSprite mSpriteCh2;
    public UI2DSprite mSpriteCh3;

    public UI2DSprite mSpriteObject2;
    public UI2DSprite mSpriteObject3;
    public UI2DSprite mSpriteObject3_1;
    public UI2DSprite mSpriteObject4;
    public UI2DSprite mSpriteObject4_1;
    public UI2DSprite mSpriteObject4_2;
    public UI2DSprite mSpriteObject4_3;
    public UI2DSprite mSpriteObject5;
    public UI2DSprite mSpriteObject5_1;
    public UI2DSprite mSpriteObject5_2;
    public UI2DSprite mSpriteObject6;

    public UI2DSprite mSpriteCan;

    private readonly string[] MESSAGES = new string[10];

    private void Awake()
    {
        // Keys are numbered from 1, so TEXT_PROLOGUE_1 to TEXT_PROLOGUE_10 fill slots 0 to 9.
        for (int i = 1; i <= 10; i++)
        {
            MESSAGES[i-1] = Localization.Get("TEXT_PROLOGUE_" + i, true);
        }

        // Each bundle is looked up by the file name derived from its constant; the name variable
        // is reused for each of the three lookups.
        string name = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_PROLOGUE);
        AssetBundle bundle = AssetBundleManager.Instance.getAssetBundle(name);
        name = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
        AssetBundle bundleCh = AssetBundleManager.Instance.getAssetBundle(name);
        name = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_INCUBATOR);
        AssetBundle bundleItem = AssetBundleManager.Instance.getAssetBundle(name);

        mSpriteBg.sprite2D = bundle.LoadAsset("bg_p15_3", typeof(Sprite)) as Sprite;
        mSpriteMap.sprite2D = bundle.LoadAsset("prologue_1", typeof(Sprite)) as Sprite;
        mSpriteObject2.sprite2D = bundle.LoadAsset("prologue_2", typeof(Sprite)) as Sprite;
        mSpriteObject3.sprite2D = bundle.LoadAsset("prologue_4", typeof(Sprite)) as Sprite;
        mSpriteObject3_1.sprite2D = bundle.LoadAsset("prologue_3", typeof(Sprite)) as Sprite;
        // Several widgets share one asset: the same background object sprite is used for three
        // widgets, and one incubator item sprite serves both mSpriteObject4_1 and mSpriteCan.
        mSpriteObject4.sprite2D = bundle.LoadAsset("prologue_4", typeof(Sprite)) as Sprite;
        mSpriteObject5.sprite2D = bundle.LoadAsset("prologue_4", typeof(Sprite)) as Sprite;
        mSpriteObject5_1.sprite2D = bundle.LoadAsset("prologue_5_1", typeof(Sprite)) as Sprite;
        mSpriteObject5_2.sprite2D = bundle.LoadAsset("prologue_5", typeof(Sprite)) as Sprite;
        mSpriteObject6.sprite2D = bundle.LoadAsset("prologue_6", typeof(Sprite)) as Sprite;

        mSpriteCh1.sprite2D = bundleCh.LoadAsset("ch2_a_2", typeof(Sprite)) as Sprite;
        mSpriteCh2.sprite2D = bundleCh.LoadAsset("ch7_b_1", typeof(Sprite)) as Sprite;
        mSpriteCh3.sprite2D = bundleCh.LoadAsset("ch9_b_1", typeof(Sprite)) as Sprite;

        mSpriteObject4_1.sprite2D = bundleItem.LoadAsset("item_11_3", typeof(Sprite)) as Sprite;
        mSpriteObject4_2.sprite2D = bundleItem.LoadAsset("item_11_1", typeof(Sprite)) as Sprite;
        mSpriteObject4_3.sprite2D = bundleItem.LoadAsset("item_11_2", typeof(Sprite)) as Sprite;

        mSpriteCan.sprite2D = bundleItem.LoadAsset("item_11_3", typeof(Sprite)) as Sprite;
    }

    private void onMessageUpdate()
    {
        // After the tenth message, further calls change nothing, so the last text stays on screen.
        if( mMessageIndex < MESSAGES.Length )
        {
            mLabelMessage.text = MESSAGES[mMessageIndex];
            mMessageIndex++;

            // Rewinding before playing forward makes every new message fade in from the start of
            // the tween, even if the previous fade has not finished.
            mTweenAlpha.ResetToBeginning();
            mTweenAlpha.PlayForward();
        }
    }

    /// <summary>
    /// Left empty so the back key cannot leave the prologue halfway through.
    /// </summary>
    public override void onBackPressed()
    {
    }

    private void onAnimationEnd()
    {
        // Setting this flag is what makes SceneMain.onStart go to the Incubator instead of the
        // prologue from now on.
        UserInfoManager.Instance.setPrologue(true);

        Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
        data.Add("quest", "ok");

        SceneManager.Instance.action(SceneManager.ACTION_REPLACE, "Incubator", data);
    }
}
