/*
 * Shows a newly obtained character illustration and offers a one-time point reward for sharing it
 * on Twitter. showIllust loads the sprite by chInfo.illust and plays "illust_get"; animationEnd
 * switches to looping "illust_stay". OnTwitter builds the message, registers OnTwitterPost as
 * TwitterCapture's success callback and sends the share image. OnTwitterPost pays only if this
 * illust has not been rewarded yet.
 */
using UnityEngine;

public class PopupIllustGet : Layer
{
    public UI2DSprite SpriteIllust;

    public UnityEngine.Animation mAnimation;

    public UnityEngine.GameObject mSpriteTwitter;
    public UILabel mLabelTwitter;

    private DataChInfo		mChInfo;

    private bool TwitterClick;

    private void Awake()
    {
        isStatic = true;
		backKeyEnable = false;
    }

    public void showIllust(DataChInfo chInfo)
    {
        mChInfo = chInfo;

        SpriteIllust.sprite2D = Resources.Load("ShortIllust/" + mChInfo.illust, typeof(Sprite)) as Sprite;
        base.gameObject.SetActive(true);
        mAnimation.Play("illust_get");

        // The reward badge and amount are shown only while this illust's Twitter flag is unset.
        if(Singleton<UserInfoManager>.Instance.getIllustTwitter(mChInfo.illust))
        {
            mSpriteTwitter.SetActive(false);
        }
        else
        {
            mSpriteTwitter.SetActive(true);
            mLabelTwitter.text = Integers.POINT_TWITTER.ToString();
        }
    }

    public void onTouchIllust()
    {
        mAnimation.Stop();
        base.gameObject.SetActive(false);
    }

    public void animationEnd()
    {
        mAnimation["illust_stay"].wrapMode = WrapMode.Loop;
        mAnimation.Play("illust_stay");
    }

    public void OnTwitter()
    {
        // Blocks repeat taps. It is cleared only in OnTwitterPost, so taps are ignored until that
        // callback runs.
        if(TwitterClick) { return; }
        TwitterClick = true;

        Singleton<AudioManager>.Instance.Play("e_1");

        System.Text.StringBuilder result = new System.Text.StringBuilder();
        // One star per class level, e.g. chclass 3 gives "★★★"; zero or less gives an empty
        // string.
        for(int i=0; i<mChInfo.chclass; ++i ) { result.Append("★"); }
        string finalMent = string.Format(Localization.Get("TEXT_TWITTER_4"), result.ToString(), mChInfo.name);
        SceneBase.Instance.TwitterCapture.TwitterPostSuccess = OnTwitterPost;

       // The file number is chIndex + 1, e.g. chIndex 0 loads "512_share_illust_1" under the
       // current language folder.
       Sprite shareImage = Resources.Load( string.Format("Illust/{0}/512_share_illust_{1}", SceneBase.LANGUAGE_TYPE, mChInfo.chIndex + 1), typeof(Sprite)) as Sprite;
        SceneBase.Instance.TwitterCapture.SendTwitterGetIllust(shareImage, finalMent);
    }

    void OnTwitterPost()
    {
        // When the flag is already stored, a repeat share only shows the toast.
        if(Singleton<UserInfoManager>.Instance.getIllustTwitter(mChInfo.illust))
        {
        }
        else
        {
            Singleton<UserInfoManager>.Instance.addPoint(Integers.POINT_TWITTER);
            Singleton<UserInfoManager>.Instance.setIllustTwitter(mChInfo.illust, true);
            mSpriteTwitter.SetActive(false);
            Singleton<EventManager>.Instance.refresh();

            Singleton<AudioManager>.Instance.Play("e_4_3");
        }

        TwitterClick = false;
        SceneBase.Instance.showToast(Localization.Get("TEXT_TWITTER_SUCCESS"));
    }
}
