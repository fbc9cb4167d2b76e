/*
 * Drives a character shown during an adventure. setChIndex loads the character's Spine skeleton
 * with the player's saved skin and builds the list of emoticon sprite names. setStatus then picks
 * a looping animation and, for the in-progress and finished states, loads a set of lines and
 * starts a talk coroutine that shows a random emoticon or line in fading bubbles. stopTalk and the
 * stored mTalkRoutine keep at most one talk loop running. While walking, Spine start and complete
 * callbacks play a step sound, which OnDisable stops along with the talk loop and the bubbles.
 * setChIndex must run before setStatus, since the line lookups read mChIndex.
 */
using System.Collections;
using UnityEngine;

public class AdventureCharecter : MonoBehaviour
{
    public enum STATUS
    {
        STAND = 0,
        MOVE = 1,
        TOUCH = 2
    }

    public SkeletonAnimation mSkelAnim;
    public Rigidbody2D mRigidbody;
    public UILabel mLabelText;
    public UISprite mSpriteTextBg;
    public UISprite mSpriteEmoticon;
    public UISprite mSpriteEmoticonBg;
    public GameObject mObjectEmoticon;
    public GameObject mObjectTextBox;
    #region private
    /// <summary>
    /// Lines for the current status, replaced by setStatus; the talk loop picks from it, so it
    /// needs at least one entry once a status with talk is set.
    /// </summary>
    private ArrayList mMents;
    /// <summary>
    /// Stays -1 until setChIndex runs; while it is -1 the talk loop only idles.
    /// </summary>
    private int mChIndex = -1;
    /// <summary>
    /// Seconds a bubble stays up between its fade in and its fade out.
    /// </summary>
    private readonly float ACTION_DURATION = 5f;
    /// <summary>
    /// Seconds waited after each attempt, so a cycle that shows a bubble takes about 15 seconds.
    /// </summary>
    private readonly float ACTION_DURATION_TRY = 10f;
    /// <summary>
    /// Emoticon sprite names, cleared and rebuilt by setChIndex.
    /// </summary>
    private ArrayList mEmoticions = new ArrayList();
    /// <summary>
    /// Handle of the running talk coroutine, kept so stopTalk can stop that exact instance; null
    /// when none runs.
    /// </summary>
    private IEnumerator mTalkRoutine;
    #endregion


    #region init & Update
    /* tween alpha in & out */
    private void fadeInOut(TweenAlphaEx tween, float from, float to, float duration = 0.5f)
    {
        // Rewinding first lets one tween be reused for both directions; the new range and duration
        // are then applied and played forward from the start.
        tween.ResetToBeginning();
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        tween.PlayForward();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Stops the walking step sound started by the Spine callbacks, so it does not go on after
        // the character is hidden.
        Singleton<AudioManager>.Instance.Stop("e_13");
        stopTalk();
        // A fade out only drops alpha, so the bubbles are switched off here and come back inactive
        // when the object is re-enabled.
        mObjectEmoticon.SetActive(false);
        mObjectTextBox.SetActive(false);
    }
    #endregion


    #region private function
    private void stopTalk()
    {
        // The null check makes this a no-op when no talk loop runs, so setStatus can call it on
        // every status change.
        if (mTalkRoutine != null)
        {
            StopCoroutine(mTalkRoutine);
            mTalkRoutine = null;
        }
    }

    private void startTalk()
    {
        // The enumerator is stored before starting so stopTalk can later stop this instance.
        mTalkRoutine = talkAndEmoticon();
        StartCoroutine(mTalkRoutine);
    }

    IEnumerator talkAndEmoticon()
    {
        // The tweens are looked up once per loop run and reused for every fade.
        TweenAlphaEx emoticonAlpha = mObjectEmoticon.GetComponent<TweenAlphaEx>();
        TweenAlphaEx textboxAlpha = mObjectTextBox.GetComponent<TweenAlphaEx>();

        while (true)
        {
            // Until setChIndex sets the character, the loop polls once a second and shows nothing.
            if (mChIndex != -1)
            {
                // With int arguments Random.Range excludes the upper bound, so this yields 0 every
                // time and every pass shows a bubble.
                if (Random.Range(0, 1) == 0)
                {
                    // Picks 0 or 1 with equal odds: an emoticon or a line.
                    switch (Random.Range(0, 2)) /* rate between 0~2 */
                    {
                        case 0: // 이모티콘
                            mObjectEmoticon.SetActive(true);
                            fadeInOut(emoticonAlpha, 0f, 1f, 0.5f);

                            // Any of the 22 names from setChIndex, so a character-specific
                            // emoticon comes up 2 times in 22.
                            mSpriteEmoticon.spriteName = (string)mEmoticions[Random.Range(0, mEmoticions.Count)];

                            yield return new WaitForSeconds(ACTION_DURATION);

                            // Fades to transparent without deactivating the bubble object.
                            fadeInOut(emoticonAlpha, 1f, 0f, 0.5f);
                            break;
                        case 1: // 대사
                            mObjectTextBox.SetActive(true);
                            fadeInOut(textboxAlpha, 0f, 1f, 0.5f);

                            // Picks a random entry from the lines set by setStatus; an empty list
                            // would fail here.
                            string ment = (string)mMents[Random.Range(0, mMents.Count)];
                            // Stored lines carry a literal backslash-n pair, turned into a real
                            // line break for the label.
                            mLabelText.text = ment.Replace("\\n", "\n");

                            yield return new WaitForSeconds(ACTION_DURATION);

                            fadeInOut(textboxAlpha, 1f, 0f, 0.5f);
                            break;
                    }
                }
                // Runs after a bubble too, so bubbles are spaced by the 5-second hold plus these
                // 10 seconds.
                yield return new WaitForSeconds(ACTION_DURATION_TRY);
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
        }
    }
    #endregion


    #region public function


    /* 캐릭터 정보 셋팅
     * chIndex = 0 ~ 5
     */
    public void setChIndex(int chIndex)
    {
        // spine data
        string repName = string.Format("Spine/ch{0:D}_SkeletonData", chIndex + 1);
        // 스킨 선택
        mSkelAnim.skeletonDataAsset = Singleton<ResourcesManager>.Instance.load(repName) as SkeletonDataAsset;
        // The saved skin index for this character selects a skin name from the shop skin data; for
        // chIndex 2 the asset path is Spine/ch3_SkeletonData.
        int selectedSkinIndex = Singleton<UserInfoManager>.Instance.getSkin(chIndex);
        DataShopSkin dataSkin = Singleton<JsonDataManager>.Instance.getShopSkinInfo(chIndex);
        mSkelAnim.initialSkinName = dataSkin.infos[selectedSkinIndex].skin_name;
        // Reset rebuilds the skeleton from the data asset and initial skin name set just before.
        mSkelAnim.Reset();
        // 뎁스설정 (1000f * 0)
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 3001;

        // Both the talk loop and the line lookups in setStatus read this index.
        mChIndex = chIndex;

        // 감정표현
		mEmoticions.Clear();
        // The list was just cleared, so repeated calls do not pile up names; the character names
        // use the one-based number, so chIndex 0 gives emo_ch1_a and emo_ch1_b.
        mEmoticions.Add(string.Format("emo_ch{0:D}_a", mChIndex + 1));
        mEmoticions.Add(string.Format("emo_ch{0:D}_b", mChIndex + 1));

        // 이벤트 감정표현
        for (int i = 0; i < 20; i++)
        {
            // Adds the shared emo_1 through emo_20, for 22 names in all.
            mEmoticions.Add(string.Format("emo_{0:D}", i + 1));
        }
    }

    /* spine animation callback */
    void OnComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        // Compares the current track entry's string form with the walk animation's name; Complete
        // also fires at the end of every loop of a looping animation, so the step sound repeats
        // while walking.
        var str = state.GetCurrent(trackIndex).ToString();
        if (str.Equals("2_walk"))
        {
            Singleton<AudioManager>.Instance.Play("e_13");
        }
    }
    void OnStart(Spine.AnimationState state, int trackIndex)
    {
        // Plays the step sound once as the walk animation begins, before its first loop completes.
        var str = state.GetCurrent(trackIndex).ToString();
        if (str.Equals("2_walk"))
        {
            Singleton<AudioManager>.Instance.Play("e_13");
        }
    }

    /* start animation */
	IEnumerator setAnimation(string name) {
		// Waits one frame, then sets the looping animation on track 0.
		yield return null;
		mSkelAnim.state.SetAnimation(0, name, true);
	}

    public void setStatus(int status)
    {
        // Ends any running talk loop first, so a status change never leaves two loops running.
        stopTalk();

        switch (status)
        {
            case Integers.CH_NONE:
				// Idle status: loading animation only, with no talk loop.
				StartCoroutine(setAnimation("1_loding"));
                break;
            case Integers.CH_ADVENTURE_ING:
                // Handlers are removed before they are added, so repeated calls keep one of each.
                mSkelAnim.state.Start -= OnStart;
                mSkelAnim.state.Complete -= OnComplete;
                mSkelAnim.state.Start += OnStart;
                mSkelAnim.state.Complete += OnComplete;
                StartCoroutine(setAnimation("2_walk"));
                // Lines are loaded before startTalk because the loop reads mMents when it picks a
                // line.
                mMents = Singleton<JsonDataManager>.Instance.getAdventureIng(mChIndex);
                startTalk();
                break;
            case Integers.CH_ADVENTURE_END:
            	StartCoroutine(setAnimation("1_loding"));
                // Same steps as the in-progress case but with the end lines and the idle
                // animation; the walk sound handlers stay attached and react only to the walk
                // animation.
                mMents = Singleton<JsonDataManager>.Instance.getAdventureEnd(mChIndex);
                startTalk();
                break;
        }
    }
    #endregion
}
