/*
 * Runs a town character. setChIndex loads its skeleton and saved skin, builds its emoticon list
 * and stacks it in depth by the number in its GameObject name. Update then alternates between
 * standing and walking every 10 to 14 seconds, walking with a small horizontal velocity and
 * turning round at walls. A coroutine started in OnEnable shows random emoticons or town lines in
 * fading bubbles while the renderer is visible. touchEnable(true) enters TOUCH, which freezes
 * Update and gravity for a drag; releasing restores gravity, and the next collision ends the drag
 * through SceneTown and returns the character to standing.
 */
using System.Collections;
using UnityEngine;

public class TownCharecter : TownObject
{
    /// <summary>
    /// Update picks only STAND or MOVE; TOUCH is set only by touchEnable.
    /// </summary>
    public enum STATUS
    {
        STAND = 0,
        MOVE = 1,
        TOUCH = 2
    }
    #region public
    public SkeletonAnimation mSkelAnim;
    public Rigidbody2D mRigidbody;
    public UILabel mLabelText;
    public UISprite mSpriteTextBg;
    public UISprite mSpriteEmoticon;
    public UISprite mSpriteEmoticonBg;
    public GameObject mObjectEmoticon;
    public GameObject mObjectTextBox;
    #endregion


    #region private
    /// <summary>
    /// Left TOUCH only in OnCollisionEnter2D; otherwise replaced by Update's random pick.
    /// </summary>
    private STATUS mStatus;
    /// <summary>
    /// Seconds until Update picks a new status; counts down only while not in TOUCH.
    /// </summary>
    private float mStatusTime;
    /// <summary>
    /// Set by the visibility callbacks below, so bubbles appear only while the renderer is seen by
    /// a camera.
    /// </summary>
    private bool isVisible;
    /// <summary>
    /// Stays -1 until setChIndex runs; Update and the talk loop both wait for it.
    /// </summary>
    private int mChIndex = -1;
    private readonly float ACTION_DURATION = 5f;
    private readonly float ACTION_DURATION_TRY = 10f;
    /// <summary>
    /// Emoticon names appended by setChIndex.
    /// </summary>
    private ArrayList mEmoticions = new ArrayList();
    #endregion


    #region private function
    void OnEnable()
    {
        // Started on every enable, as disabling stops it; the loop waits on its own until
        // setChIndex and visibility allow output.
        StartCoroutine(talkAndEmoticon());
    }

    /* tween alpha in & out */
    private void fadeInOut(TweenAlphaEx tween, float from, float to, float duration = 0.5f)
    {
        // Rewinding first lets the same tween be replayed with a new range and duration.
        tween.ResetToBeginning();
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        tween.PlayForward();
    }

    IEnumerator talkAndEmoticon()
    {
        TweenAlphaEx emoticonAlpha = mObjectEmoticon.GetComponent<TweenAlphaEx>();
        TweenAlphaEx textboxAlpha = mObjectTextBox.GetComponent<TweenAlphaEx>();

        while (true)
        {
            // Polls once a second until the character is set and on screen.
            if (isVisible && (mChIndex != -1))
            {
                // Half of the attempts show nothing and go straight to the ACTION_DURATION_TRY
                // wait.
                if (Random.Range(0, 2) == 0)
                {
                    // Picks 0 or 1 with equal odds: an emoticon or a line.
                    switch (Random.Range(0, 2)) // rate between 0~2
                    {
                        case 0: // 이모티콘
                            mObjectEmoticon.SetActive(true);
                            fadeInOut(emoticonAlpha, 0f, 1f, 0.5f);

                            // Random pick over the names built by setChIndex.
                            mSpriteEmoticon.spriteName = (string)mEmoticions[Random.Range(0, mEmoticions.Count)];

                            yield return new WaitForSeconds(ACTION_DURATION);

                            fadeInOut(emoticonAlpha, 1f, 0f, 0.5f);
                            break;
                        case 1: // 대사
                            mObjectTextBox.SetActive(true);
                            fadeInOut(textboxAlpha, 0f, 1f, 0.5f);

                            // A fresh town line is fetched for this character on every pick.
                            string ment = Singleton<JsonDataManager>.Instance.getTownTalk(mChIndex);
        
                            // Stored lines carry a literal backslash-n pair, turned into a real
                            // line break.
                            mLabelText.text = ment.Replace("\\n","\n");
                            yield return new WaitForSeconds(ACTION_DURATION);

                            // Fades to transparent; the bubble object stays active until
                            // OnDisable.
                            fadeInOut(textboxAlpha, 1f, 0f, 0.5f);
        
                            break;
                    }
                }
                // Every attempt, with or without a bubble, is followed by a 10-second wait.
                yield return new WaitForSeconds(ACTION_DURATION_TRY);
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
        }
    }
    #endregion

    #region Init & Update
    /// <summary>
    /// Only the bubbles are hidden; the talk coroutine stops with the object and starts again in
    /// OnEnable.
    /// </summary>
    void OnDisable()
    {
        mObjectEmoticon.SetActive(false);
        mObjectTextBox.SetActive(false);
    }
    #endregion


    #region TownCharecter

    /* 캐릭터 정보 셋팅
     * chIndex = 0 ~ 5
     */
    public void setChIndex(int chIndex, int layer)
    {
        // spine data
        string repName = string.Format("Spine/ch{0:D}_SkeletonData", chIndex + 1);

        mSkelAnim.skeletonDataAsset = Singleton<ResourcesManager>.Instance.load(repName) as SkeletonDataAsset;
        // The player's saved skin index selects the skin name from the shop data before Reset
        // rebuilds the skeleton.
        int selectedSkinIndex = Singleton<UserInfoManager>.Instance.getSkin(chIndex);

        DataShopSkin dataSkin = Singleton<JsonDataManager>.Instance.getShopSkinInfo(chIndex);
        mSkelAnim.initialSkinName = dataSkin.infos[selectedSkinIndex].skin_name;
        mSkelAnim.Reset();

        // 뎁스설정
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 3001 + (layer*1000);
        // The first status pick in Update comes about one second after setup.
        mStatusTime = 1f;

        // Setting the index enables both Update and the talk loop.
        mChIndex = chIndex;

        // 감정표현
        mEmoticions.Add(string.Format("emo_ch{0:D}_a", mChIndex + 1));
        // Character names use the one-based number, so chIndex 0 gives emo_ch1_a and emo_ch1_b.
        mEmoticions.Add(string.Format("emo_ch{0:D}_b", mChIndex + 1));
        for (int i = 0; i < 20; i++)
        {
            // Adds the shared emo_1 to emo_20 after the two character names.
            mEmoticions.Add(string.Format("emo_{0:D}", i + 1));
        }

        // 뎁스 위치 
        int index = int.Parse(gameObject.name);
        // The GameObject name must parse as an integer or int.Parse throws; each character then
        // gets a z equal to minus that number.
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -index);

        // Each character's bubble widgets take their own band of ten depths above 30, with the
        // background below the text and icon: for the name 2, the text background is 50, the label
        // 51, the emoticon background 52 and the emoticon 53.
        mLabelText.depth = 30 + (index * 10 + 1);
        mSpriteTextBg.depth = 30 + (index * 10);
        mSpriteEmoticon.depth = 30 + (index * 10 + 3);
        mSpriteEmoticonBg.depth = 30 + (index * 10 + 2);
    }

    void OnBecameVisible()
    {
        isVisible = true;
    }

    void OnBecameInvisible()
    {
        isVisible = false;
    }


    #endregion



    #region Update
    void Update()
    {
        if ((mChIndex != -1) && (mSkelAnim != null))
        {
            // While held, Update does nothing, so neither the timer nor the velocity works against
            // the drag.
            if (mStatus == STATUS.TOUCH)
            {
                return;
            }
            if (mStatusTime <= 0f)
            {
                // Int Random.Range gives 10 to 14 whole seconds.
                mStatusTime = Random.Range(10, 15);

                // Casts 0 or 1, so only STAND or MOVE.
                mStatus = (STATUS)Random.Range(0, 2);

                // Each new pick stops movement and restores normal gravity.
                mRigidbody.velocity = Vector2.zero;
                mRigidbody.gravityScale = 0.5f;
                switch (mStatus)
                {
                    case STATUS.STAND:
                        mSkelAnim.state.SetAnimation(0, "1_loding", true);
                        break;
                    case STATUS.MOVE:
                        mSkelAnim.state.SetAnimation(0, "2_walk", true);
                        // Facing flips on every walk pick, so consecutive walks go opposite ways.
                        mSkelAnim.skeleton.FlipX = !mSkelAnim.skeleton.FlipX;
                        break;
                }
            }
            switch (mStatus)
            {
                case STATUS.STAND:
                    break;
                case STATUS.MOVE:
                    // Velocity is reapplied every frame during a walk, so bumps do not stop it;
                    // unflipped means moving towards +x.
                    if (mSkelAnim.skeleton.FlipX == false)
                    {
                        mRigidbody.velocity = new Vector2(0.1f, 0f);
                    }
                    else
                    {
                        mRigidbody.velocity = new Vector2(-0.1f, 0f);
                    }
                    break;
            }

            // Frame time is subtracted after the checks, so a pick happens on the first frame at
            // or below zero.
            mStatusTime -= Time.deltaTime;
        }
    }

    #endregion


    #region Getter and Setter
    public override void touchEnable(bool flag)
    {
        // true starts a hold and false releases it; on release only gravity returns, and the
        // status stays TOUCH until the next collision.
        if (flag)
        {
            Singleton<AudioManager>.Instance.Play("e_8");
            mStatus = STATUS.TOUCH;
            // 멈춰있게
            GetComponentInChildren<Rigidbody2D>().velocity = Vector2.zero;
            // Zero gravity keeps the character wherever the drag puts it.
            GetComponentInChildren<Rigidbody2D>().gravityScale = 0f;
            mSkelAnim.state.SetAnimation(0, "3_dreg", true);
        }
        else
        {
            // 낙하
            GetComponentInChildren<Rigidbody2D>().gravityScale = 0.5f;
        }
    }
    #endregion


    #region Collition 
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision while in TOUCH ends the hold, not only one after release.
        if (mStatus == STATUS.TOUCH)
        {
            // Tells the SceneTown parent to drop its drag of this object.
            GetComponentInParent<SceneTown>().SendMessage("cancelDrag", gameObject);
            
            mStatus = STATUS.STAND;
            mSkelAnim.state.SetAnimation(0, "1_loding", true);
            // The next random status comes 3 seconds after landing.
            mStatusTime = 3f;
        }
        else if ("WallLeft".Equals(collision.gameObject.name) || ("WallRight".Equals(collision.gameObject.name)))
        {
            // Walls are recognised by GameObject name; a standing character ignores them.
            if (mStatus == STATUS.MOVE)
            {
                // Turns round and pushes the other way at once, without waiting for Update.
                mSkelAnim.skeleton.FlipX = !mSkelAnim.skeleton.FlipX;
                if (mSkelAnim.skeleton.FlipX == false)
                {
                    mRigidbody.velocity = new Vector2(0.1f, 0f);
                }
                else
                {
                    mRigidbody.velocity = new Vector2(-0.1f, 0f);
                }
            }
        }
    }

    void OnCollisionStay2D (Collision2D collision)
    {
    }

    #endregion
}
