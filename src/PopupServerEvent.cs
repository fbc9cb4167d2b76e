/*
 * Shows the rewards sent with a server event one at a time and grants each one as it appears.
 * popup resets the fade tween and shows the first reward, each OK grants and shows the next one,
 * and the popup hides once the list is used up. mIndex counts the rewards already granted.
 */
using UnityEngine;

public class PopupServerEvent : Layer
{
    public GameObject mSpriteBg;
    public UI2DSprite mSpriteAlphaBg;
    public UISprite mSpriteIcon;
    public UILabel mLabelText;
    public UILabel mLabelReward;

    private DataServerEvent mEventData;
    private int mIndex;

    void Awake()
    {
        isStatic = true;
    }
    public override void onEndLayer()
    {
        // The end hook acts like OK: each call grants the next reward, and only the call after the
        // last one hides the popup.
        onOk();
    }
    public void popup(DataServerEvent eventData)
    {
        Singleton<AudioManager>.Instance.Play("e_15");
        TweenAlpha tw = mSpriteAlphaBg.GetComponent<TweenAlpha>();
        tw.ResetToBeginning();
        tw.PlayForward();
        this.gameObject.SetActive(true);
        mEventData = eventData;
        mIndex = 0;
        // An empty reward list hides the popup right away without granting anything.
        if (mEventData.compList.Length > mIndex)
        {
            // Rewards are granted when shown, not when OK is pressed. With three rewards the popup
            // grants #0, two OK presses grant #1 and #2, and the fourth press hides it.
            giveReward(mEventData.compList[mIndex]);
            mIndex++;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    private void giveReward(DataServerEvent.Reward reward)
    {
        // A compIdx that matches no currency leaves the icon and the balances unchanged but still
        // sets the text and the "+count" label.
        switch (reward.compIdx)
        {
            case Integers.CURRENCY_GOLD:

                mSpriteIcon.spriteName = "coin_big";
                mSpriteIcon.MakePixelPerfect();

                Singleton<UserInfoManager>.Instance.addGold(reward.compCnt);
                Singleton<AudioManager>.Instance.Play("e_4_1");
                break;
            case Integers.CURRENCY_GEM:

                mSpriteIcon.spriteName = "ruby_big";
                mSpriteIcon.MakePixelPerfect();

                Singleton<UserInfoManager>.Instance.addGem(reward.compCnt);
                Singleton<AudioManager>.Instance.Play("e_4_2");
                break;
            case Integers.CURRENCY_TICKET:

                mSpriteIcon.spriteName = "lottery_big";
                mSpriteIcon.MakePixelPerfect();

                Singleton<UserInfoManager>.Instance.addTicket(reward.compCnt);
                Singleton<AudioManager>.Instance.Play("e_4_4");
                break;
            case Integers.CURRENCY_POINT:

                mSpriteIcon.spriteName = "point_big";
                mSpriteIcon.MakePixelPerfect();

                Singleton<UserInfoManager>.Instance.addPoint(reward.compCnt);
                Singleton<AudioManager>.Instance.Play("e_4_3");
                break;
        }

        mLabelText.text = reward.compDesc;
        mLabelReward.text = "+" + reward.compCnt.ToString();

        // Listeners are notified after each grant so displayed balances update.
        Singleton<EventManager>.Instance.refresh();
    }

    public void onOk()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        if (mEventData.compList.Length > mIndex)
        {
            giveReward(mEventData.compList[mIndex]);
            mIndex++;
        }
        else
        {
            this.gameObject.SetActive(false);
        }

    }

}
