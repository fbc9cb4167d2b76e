/*
 * Shows the current quest with its progress and reward, and plays the reward sequence when the
 * quest is complete. The quest index and process state live in UserInfoManager. Awake and Start
 * move the state to in progress unless all quests are done, and updateLayout picks the Accept or
 * Success view from that state. onSuccess starts a currency-specific animation, and onAnimationEnd
 * grants the reward, advances to the next quest and requests the next quest popup before closing.
 * Closing destroys the popup instead of hiding it.
 */
using UnityEngine;


public class PopupQuest : Layer
{
    public Animation mAnimation;
    public UISprite mSpriteCurrencyIcon;
    public UISprite mAnimationCurrencyIcon;
    public UI2DSprite mSpriteCh;
    public UILabel mLabelMessage;
    public UILabel mLabelQuestTitle;
    public UILabel mLabelQuestReward;
    public UILabel mLabelCount;
    public GameObject mBtnAccept;
    public GameObject mBtnSuccess;
    public ParticleSystem mParticleLight;
    public ParticleSystem mParticleFirework;

    private int mTextIndex;
    /// <summary>
    /// Set by updateLayout and read by onSuccess and onAnimationEnd, so those two rely on
    /// updateLayout having run first.
    /// </summary>
    private DataQuest mQuestInfo;

    void Awake()
    {
        isStatic = true;
        this.backKeyEnable = false;
        // A quest that is only ready becomes in progress as soon as the popup is created.
        if (Singleton<UserInfoManager>.Instance.getQuestProcess() == Integers.QUEST_READY)
        {
            Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_ING);
        }
    }

    // Use this for initialization
    void Start()
    {
        string assetName = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetName);
        // The character sprite is fixed; only the quest details change.
        this.mSpriteCh.sprite2D = assetBundle.LoadAsset("ch_32", typeof(Sprite)) as Sprite;


        // Once the stored index reaches the quest count, for example index 30 with 30 quests, all
        // quests are done and the state is set to none.
        if (Singleton<UserInfoManager>.Instance.getQuestIndex() >= Singleton<JsonDataManager>.Instance.getQuestCount())
        {
            Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_NONE);
        }
        else
        {
            // Otherwise a none state is restarted as in progress, so there is an active quest
            // while any remain.
            if (Singleton<UserInfoManager>.Instance.getQuestProcess() == Integers.QUEST_NONE)
            {
                Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_ING);
            }
        }
    }


    public override void onEndLayer()
    {
        onClose();
    }

    private void updateQuestInfo()
    {
        // The stored index is zero-based and the title shows it one-based, so index 0 is titled
        // "1.".
        int questIndex = Singleton<UserInfoManager>.Instance.getQuestIndex() + 1;
        // The square brackets are an NGUI color tag: the number is drawn in dark grey and "[-]"
        // restores the label's own color.
        this.mLabelQuestTitle.text = string.Format("[323232]{0:D}.[-] {1}", questIndex, mQuestInfo.title);
        this.mLabelQuestReward.text = mQuestInfo.reward_value.ToString();

        switch (mQuestInfo.reward_currency)
        {
            case Integers.CURRENCY_GOLD:
                this.mSpriteCurrencyIcon.spriteName = "iteam_p0_f_2";
                // Color channels are 0–255 values divided by 255; gold and point rewards share
                // this yellow.
                this.mLabelQuestReward.color = new Color(255f/ 255f, 235f/ 255f, 99f/ 255f);
                break;
            case Integers.CURRENCY_GEM:
                this.mSpriteCurrencyIcon.spriteName = "iteam_p0_f_3";
                this.mLabelQuestReward.color = new Color(255f / 255f, 87f / 255f, 168f / 255f);
                break;
            case Integers.CURRENCY_TICKET:
                this.mSpriteCurrencyIcon.spriteName = "iteam_p0_f_1";
                this.mLabelQuestReward.color = new Color(63f / 255f, 226f / 255f, 255f / 255f);
                break;
            case Integers.CURRENCY_POINT:
                this.mSpriteCurrencyIcon.spriteName = "iteam_p0_f_4";
                this.mLabelQuestReward.color = new Color(255f / 255f, 235f / 255f, 99f / 255f);
                break;
        }
        // The animated icon used by the completion sequence gets the same sprite as the static
        // icon.
        this.mAnimationCurrencyIcon.spriteName = this.mSpriteCurrencyIcon.spriteName;

        int count = Singleton<UserInfoManager>.Instance.getQuestCount();
        // Shows progress as current/target, for example "3/10".
        this.mLabelCount.text = string.Format("{0:D}/{1:D}", count, mQuestInfo.count);
    }

    private void updateLayout()
    {
        // Any exception while reading or showing the quest is dropped, leaving the popup with
        // whatever was set before it.
        try
        {
            int questIndex = Singleton<UserInfoManager>.Instance.getQuestIndex();
            int process = Singleton<UserInfoManager>.Instance.getQuestProcess();
            mQuestInfo = Singleton<JsonDataManager>.Instance.getQuestInfo(questIndex);
            updateQuestInfo();
            // Stopping any running animation makes the open animation restart from its beginning.
            mAnimation.Stop();
            switch (process)
            {
                case Integers.QUEST_ING:
                    this.mBtnAccept.SetActive(true);
                    this.mBtnSuccess.SetActive(false);
                    // messages[0] is the in-progress text and messages[1] the completed text. Any
                    // other state leaves the buttons as they are and plays no open animation.
                    this.mLabelMessage.text = mQuestInfo.messages[0].Replace("\\n", "\n");
                    mAnimation.Play("quest_open");
                    break;
                case Integers.QUEST_COMPLETE:
                    this.mBtnAccept.SetActive(false);
                    this.mBtnSuccess.SetActive(true);
                    this.mLabelMessage.text = mQuestInfo.messages[1].Replace("\\n", "\n");
                    mAnimation.Play("quest_open");
                    break;
            }
        }
        catch
        {
            
        }
    }

    public void popupAnimation()
    {
        // The quest check runs before updateLayout reads the quest state.
        SceneBase.Instance.checkQuest(false);
        this.updateLayout();
        this.gameObject.SetActive(true);
    }

    public void onPoppupOutEnd()
    {
        // The object is destroyed, so a closed quest popup can't be shown again and a new instance
        // is needed.
        Destroy(this.gameObject);
    }

    public void onClose()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        onPoppupOutEnd();
    }

    public void onAccept()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        onPoppupOutEnd();
    }

    public void onSuccess()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        mAnimation.Stop();
        // The reward is not granted here; onAnimationEnd adds it.
        switch (mQuestInfo.reward_currency)
        {
            case Integers.CURRENCY_GOLD:
                mAnimation.Play("quest_complete_gold");
                break;
            case Integers.CURRENCY_GEM:
                mAnimation.Play("quest_complete_gem");
                break;
            case Integers.CURRENCY_TICKET:
                mAnimation.Play("quest_complete_ticket");
                break;
            case Integers.CURRENCY_POINT:
                mAnimation.Play("quest_complete_point");
                break;
        }
    }

    public void onSpin()
    {
        Singleton<AudioManager>.Instance.Play("e_16_1");
    }

    public void onLightOn()
    {
        Singleton<AudioManager>.Instance.Play("e_16_2");
        this.mParticleLight.gameObject.SetActive(true);
        this.mParticleLight.Play();
    }

    public void onFirework()
    {
        Singleton<AudioManager>.Instance.Play("e_16_3");
        // The firework starts at the currency icon's current local position.
        this.mParticleFirework.gameObject.transform.localPosition = this.mAnimationCurrencyIcon.gameObject.transform.localPosition;
        this.mParticleFirework.gameObject.SetActive(true);
        this.mParticleFirework.Play();
    }

    public void onAnimationEnd()
    {
        // The particle objects are switched off so the next sequence can turn them on again.
        this.mParticleLight.gameObject.SetActive(false);
        this.mParticleFirework.gameObject.SetActive(false);
        switch (mQuestInfo.reward_currency)
        {
            case Integers.CURRENCY_GOLD:
                Singleton<UserInfoManager>.Instance.addGold(mQuestInfo.reward_value);
                Singleton<AudioManager>.Instance.Play("e_4_1");
                break;
            case Integers.CURRENCY_GEM:
                Singleton<UserInfoManager>.Instance.addGem(mQuestInfo.reward_value);
                Singleton<AudioManager>.Instance.Play("e_4_2");
                break;
            case Integers.CURRENCY_TICKET:
                Singleton<UserInfoManager>.Instance.addTicket(mQuestInfo.reward_value);
                Singleton<AudioManager>.Instance.Play("e_4_4");
                break;
            case Integers.CURRENCY_POINT:
                Singleton<UserInfoManager>.Instance.addPoint(mQuestInfo.reward_value);
                Singleton<AudioManager>.Instance.Play("e_4_3");
                break;
        }

        // Listeners hear about the balance change before the quest index advances.
        Singleton<EventManager>.Instance.refresh();


        // Sent for every tenth quest by zero-based index: finishing index 0, 10 or 20 reports
        // quest 1, 11 or 21.
        if (Singleton<UserInfoManager>.Instance.getQuestIndex() % 10 == 0)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(string.Format("퀘스트_no{0}", Singleton<UserInfoManager>.Instance.getQuestIndex() + 1));
        }

        // Progress is cleared and the index advanced before the end check, so finishing the last
        // quest, index 29 of 30, gives 30 and sets the state to none.
        Singleton<UserInfoManager>.Instance.setQuestCount(0);
        Singleton<UserInfoManager>.Instance.setQuestIndex(Singleton<UserInfoManager>.Instance.getQuestIndex() + 1);
        if (Singleton<UserInfoManager>.Instance.getQuestIndex() >= Singleton<JsonDataManager>.Instance.getQuestCount())
        {
            Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_NONE);
            Singleton<EventManager>.Instance.questRefresh();
        }
        else
        {
            Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_ING);
            Singleton<EventManager>.Instance.questRefresh();
            // With quests left, the next popup is requested right away; this popup is still
            // destroyed by onClose below.
            SceneBase.Instance.againQuestPopup();
        }
        onClose();
    }
}
