/*
 * Runs a town pet. setPetIndex loads its skeleton and starts both the random status changes in
 * Update and a coroutine that shows the reward sparkle once the pet's cooldown since its saved
 * time has passed. Update moves between standing, walking and a looping motion every 10 to 14
 * seconds, and the Spine start callback plays the pet's sound when the motion begins. touchEnable
 * and OnCollisionEnter2D handle picking the pet up and landing it, with a per-pet sound at each
 * step. onIconTouch pays the pet's reward, hides the sparkle and saves the current time, which
 * restarts the cooldown that updateReward checks.
 */
using UnityEngine;

public class TownPet : TownObject
{
    /// <summary>
    /// Update picks only the first three values at random; TOUCH comes only from touchEnable.
    /// </summary>
    public enum STATUS
    {
        STAND = 0,
        MOVE = 1,
        STAND2 = 2,
        ACTION = 3,
        TOUCH = 4
    }


    #region public
    public SkeletonAnimation mSkelAnim;
    public Rigidbody2D mRigidbody;
    /// <summary>
    /// The reward sparkle; its active state is also the reward-ready flag that updateReward and
    /// onIconTouch share.
    /// </summary>
    public GameObject mObjectEmoticon;
    /// <summary>
    /// Shows the amount just paid until hideLabelText hides it.
    /// </summary>
    public UILabel mLabelText;
    #endregion


    #region private
    /// <summary>
    /// STAND, MOVE or STAND2 from Update's pick, or TOUCH while held.
    /// </summary>
    private STATUS mStatus;
    /// <summary>
    /// Seconds until Update picks a new status; it does not count down while in TOUCH.
    /// </summary>
    private float mStatusTime;
    /// <summary>
    /// Stays -1 until setPetIndex; it selects the asset, the cooldown, the sounds and the reward.
    /// </summary>
    private int mPetIndex = -1;
    #endregion


    #region TownPet
    public void setPetIndex(int index, int layer)
    {
        // Strings.PET_NAMES supplies the asset name under the Spine folder.
        string repName = "Spine/" + Strings.PET_NAMES[index];

        mSkelAnim.skeletonDataAsset = Singleton<ResourcesManager>.Instance.load(repName) as SkeletonDataAsset;
        mSkelAnim.Reset();
        // Base queue 3001 raised by 1000 per layer, so layer 2 gives 5001; the change is made on
        // the shared material, so every renderer using it sees it.
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 3001 + (layer * 1000);

        mPetIndex = index;
        // The first status pick comes about a second after setup.
        mStatusTime = 1f;
        mSkelAnim.state.Start += OnAnimationStart; // 펫 운동 소리 
        // Started after mPetIndex is set, since the check reads this pet's saved time.
        StartCoroutine(updateReward());
    }

    // 보상을 주는 부분 (반짝이 나타났다/사라졌다)
    private System.Collections.IEnumerator updateReward()
    {
        // Checks every 60 seconds, so the sparkle can appear up to about a minute after the
        // cooldown ends.
        while (true)
        {
            // While the sparkle shows nothing is rechecked; onIconTouch hides it and resets the
            // time.
            if (!mObjectEmoticon.activeSelf)
            {
                // An empty string means no time has been saved yet for this pet.
                string timeStr = Singleton<UserInfoManager>.Instance.getPetTime(mPetIndex);

                // 최초 시간저장
                if (string.Empty.Equals(timeStr))
                {
                    // The first run only stores the current time, so the cooldown starts counting
                    // and no sparkle appears on this pass.
                    Singleton<UserInfoManager>.Instance.setPetTime(mPetIndex, Singleton<TimeManager>.Instance.Now.ToString());
                }
                else
                {
                    System.DateTime now = Singleton<TimeManager>.Instance.Now;
                    System.DateTime start = System.DateTime.Parse(timeStr);

                    // A pet index outside the cases keeps the start time as the due time.
                    System.DateTime reward = start;
                    // Cooldowns: chick 1 hour; rabbit, cat and dog 3 hours; hamster 1 minute;
                    // raccoon 30 minutes. A rabbit saved at 10:00 is due after 13:00.
                    switch (mPetIndex)
                    {
                        case Integers.PET_CHICK:
                            reward = start.Add(new System.TimeSpan(1, 0, 0));  // 1시간
                            break;
                        case Integers.PET_RABBIT:
                            reward = start.Add(new System.TimeSpan(3, 0, 0));  // 3시간
                            break;
                        case Integers.PET_CAT:
                        	   reward = start.Add(new System.TimeSpan(3, 0, 0));  // 3시간
                            break;
                        case Integers.PET_HAMSTER:
							reward = start.Add(new System.TimeSpan(0, 1, 0));  // 1분
                            break;
                        case Integers.PET_RACCOON:
                            reward = start.Add(new System.TimeSpan(0, 30, 0));  // 30분
                            break;
                        case Integers.PET_DOG:
                            reward = start.Add(new System.TimeSpan(3, 0, 0));  // 3시간
                            break;
                    }

                    // 시간이 지났다면 반짝임 표현
                    if (System.DateTime.Compare(now, reward) > 0)
                    {
                        // Lit only once the current time is strictly past the due time.
                        mObjectEmoticon.SetActive(true);
                    }
                    else
                    {
                        // Reached only while the sparkle is already off, so it stays off.
                        mObjectEmoticon.SetActive(false);
                    }
                }
            }


            // 확인 방법 특정 시간 마다 체크
            yield return new WaitForSeconds(60f);
        }
    }


    #endregion


    #region callback
    void OnAnimationStart(Spine.AnimationState state, int trackIndex)
    {
        // Compares the current track entry's string form with the motion animation's name.
        var animationName = state.GetCurrent(trackIndex).ToString();
        // Start fires when an entry begins, so the looping motion plays its sound once per pick;
        // the sound names end in 1 here, 2 on pick-up and 3 on landing.
        if (animationName.Equals("3_motion"))
        {
            switch (mPetIndex)
            {
                case Integers.PET_CHICK:
                    Singleton<AudioManager>.Instance.Play("e_pet_chick1");
                    break;
                case Integers.PET_RABBIT:
                    Singleton<AudioManager>.Instance.Play("e_pet_rabbit1");
                    break;
                case Integers.PET_CAT:
                    Singleton<AudioManager>.Instance.Play("e_pet_cat1");
                    break;
                case Integers.PET_HAMSTER:
                    Singleton<AudioManager>.Instance.Play("e_pet_hamster1");
                    break;
                case Integers.PET_RACCOON:
                    Singleton<AudioManager>.Instance.Play("e_pet_racoon1");
                    break;
                case Integers.PET_DOG:
                    Singleton<AudioManager>.Instance.Play("e_pet_dog1");
                    break;
            }
        }
    }
    #endregion


    #region Update
    void Update()
    {
        if ((mPetIndex != -1) && (mSkelAnim != null))
        {
            if (mStatus == STATUS.TOUCH)
            {
                return;
            }
            if (mStatusTime <= 0f)
            {
                // Int Random.Range gives 10 to 14 whole seconds.
                mStatusTime = Random.Range(10, 15);

                // Casts 0, 1 or 2: STAND, MOVE or STAND2.
                mStatus = (STATUS)Random.Range(0, 3);

                // Each new pick stops movement and restores normal gravity.
                mRigidbody.velocity = Vector2.zero;
                mRigidbody.gravityScale = 0.5f;
                switch (mStatus)
                {
                    case STATUS.STAND:
                        mSkelAnim.state.SetAnimation(0, "1_loading", true);
                        break;
                    case STATUS.STAND2:
                        // STAND2 plays the looping motion, which triggers OnAnimationStart's
                        // sound.
                        mSkelAnim.state.SetAnimation(0, "3_motion", true);
                        break;
                    case STATUS.MOVE:
                        mSkelAnim.state.SetAnimation(0, "2_walk", true);
                        // Facing flips on every walk pick, so consecutive walks go opposite ways.
                        mSkelAnim.skeleton.FlipX = !mSkelAnim.skeleton.FlipX;
                        break;
                }
            }
            // Only MOVE needs work every frame; STAND and STAND2 keep the zero velocity set at the
            // pick.
            switch (mStatus)
            {
                case STATUS.STAND:
                    break;
                case STATUS.MOVE:
                    // Unflipped means moving towards +x; the velocity is reapplied every frame so
                    // bumps do not stop the walk.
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
    /* 터치가 눌러졌을때 처리 */
    public override void touchEnable(bool flag)
    {
        // Pick-up plays the pet's pick-up sound, freezes motion and gravity and loops 5_put up;
        // release only restores gravity, and the status stays TOUCH until the next collision.
        if (flag)
        {
            switch (mPetIndex)
            {
                case Integers.PET_CHICK:
                    Singleton<AudioManager>.Instance.Play("e_pet_chick2");
                    break;
                case Integers.PET_RABBIT:
                    Singleton<AudioManager>.Instance.Play("e_pet_rabbit2");
                    break;
                case Integers.PET_CAT:
                    Singleton<AudioManager>.Instance.Play("e_pet_cat2");
                    break;
                case Integers.PET_HAMSTER:
                    Singleton<AudioManager>.Instance.Play("e_pet_hamster2");
                    break;
                case Integers.PET_RACCOON:
                    Singleton<AudioManager>.Instance.Play("e_pet_racoon2");
                    break;
                case Integers.PET_DOG:
                    Singleton<AudioManager>.Instance.Play("e_pet_dog2");
                    break;
            }

            // TOUCH stops Update from changing status or velocity while the pet is held.
            mStatus = STATUS.TOUCH;

            // 멈춰있게
            GetComponentInChildren<Rigidbody2D>().velocity = Vector2.zero;
            // Zero gravity keeps the pet wherever the drag puts it.
            GetComponentInChildren<Rigidbody2D>().gravityScale = 0f;
            mSkelAnim.state.SetAnimation(0, "5_put up", true);
        }
        else
        {
            // 낙하
            GetComponentInChildren<Rigidbody2D>().gravityScale = 0.5f;
        }
    }
    #endregion


    #region
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision while in TOUCH ends the hold, not only one after release.
        if (mStatus == STATUS.TOUCH)
        {
            // Tells the SceneTown parent to drop its drag of this object.
            GetComponentInParent<SceneTown>().SendMessage("cancelDrag", gameObject);

            mStatus = STATUS.STAND;

            // A one-second timer, so Update picks a new status shortly after the one-shot landing
            // animation starts.
            mStatusTime = 1f;

            mSkelAnim.state.SetAnimation(0, "4_touch", false);

            switch (mPetIndex)
            {
                case Integers.PET_CHICK:
                    Singleton<AudioManager>.Instance.Play("e_pet_chick3");
                    break;
                case Integers.PET_RABBIT:
                    Singleton<AudioManager>.Instance.Play("e_pet_rabbit3");
                    break;
                case Integers.PET_CAT:
                    Singleton<AudioManager>.Instance.Play("e_pet_cat3");
                    break;
                case Integers.PET_HAMSTER:
                    Singleton<AudioManager>.Instance.Play("e_pet_hamster3");
                    break;
                case Integers.PET_RACCOON:
                    Singleton<AudioManager>.Instance.Play("e_pet_racoon3");
                    break;
                case Integers.PET_DOG:
                    Singleton<AudioManager>.Instance.Play("e_pet_dog3");
                    break;
            }
        }
        else if ("WallLeft".Equals(collision.gameObject.name) || ("WallRight".Equals(collision.gameObject.name)))
        {
            // Walls are recognised by GameObject name; only a walking pet turns round.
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
    #endregion


    #region ClickEvent
	// 입력에 대한 처리
	// 텍스트를 숨길때 불려지는 콜백
    void hideLabelText()
    {
        // Called by name through Invoke two seconds after a reward is shown.
        mLabelText.gameObject.SetActive(false);
    }

    // 입력에 대한 처리 (클릭시 처리)
    public void onIconTouch() {
    	
    	// 보상 초기화
        mObjectEmoticon.SetActive(false);
        // Every case below pays into the player's totals, shows the amount on the label and sends
        // the label to the Scene parent for the matching particle effect; afterwards the saved
        // time is set to now, which restarts updateReward's cooldown and the elapsed time the
        // hamster and raccoon rewards measure, and the label is hidden two seconds later.
        int reward = 0;
        
        // 확률에 따른 reward
        switch (mPetIndex) {
            case Integers.PET_CHICK: // 골드 
                // Chick: a flat 100 gold.
                reward = 100;
                Singleton<UserInfoManager>.Instance.addGold(reward);
                
                // 사운드
                Singleton<AudioManager>.Instance.Play("e_4_1");
                
                // 텍스트 출력
                mLabelText.text = "+" + reward ;
                mLabelText.gameObject.SetActive(true);
                
                // 파티클 출력 
                GetComponentInParent<Scene>().SendMessage ("onParticleGold", mLabelText.gameObject);
                break;
            case Integers.PET_RABBIT: // 입장권
                // Rabbit: one ticket.
                reward = 1;
                Singleton<UserInfoManager>.Instance.addTicket(reward);
                
                // 사운드
                Singleton<AudioManager>.Instance.Play("e_4_4");
                
                // 텍스트 출력
                mLabelText.text = "+" + reward;
                mLabelText.gameObject.SetActive(true);
                
                // 파티클 출력 
                GetComponentInParent<Scene>().SendMessage ("onParticleTicket", mLabelText.gameObject);
                break;
            case Integers.PET_CAT: // 보석 (3~5)
                // Int Random.Range excludes 6, so the cat gives 3, 4 or 5 gems.
                reward = UnityEngine.Random.Range(3, 6);				                
                Singleton<UserInfoManager>.Instance.addGem (reward);
                
                // 사운드
                Singleton<AudioManager>.Instance.Play("e_4_2");
                
                // 텍스트 출력
                mLabelText.text = "+" + reward;
                mLabelText.gameObject.SetActive(true);
                
                // 파티클 출력 
                GetComponentInParent<Scene>().SendMessage ("onParticleGem", mLabelText.gameObject);
                break;
            case Integers.PET_HAMSTER: // 골드 (1분)
                // Hamster and raccoon pay by the time elapsed since the saved time, which this
                // method resets after paying.
                string timeStr = Singleton<UserInfoManager>.Instance.getPetTime(mPetIndex);
                System.TimeSpan ts;
                System.DateTime now = Singleton<TimeManager>.Instance.Now;

                ts = now.Subtract(System.DateTime.Parse(timeStr));
                // One gold per whole minute elapsed, capped at 1000: 45.7 minutes gives 45, and
                // two days (2880 minutes) gives 1000.
                reward = Mathf.Min((int)(ts.TotalMinutes), 1000);

                Singleton<UserInfoManager>.Instance.addGold(reward);
                
                // 사운드
                Singleton<AudioManager>.Instance.Play("e_4_1");
                
                // 텍스트 출력
                mLabelText.text = "+" + reward;
                mLabelText.gameObject.SetActive(true);
                
                // 파티클 출력 
                GetComponentInParent<Scene>().SendMessage ("onParticleGold", mLabelText.gameObject);
                break;
            case Integers.PET_RACCOON: // 보석 (30분)
                string timeStr2 = Singleton<UserInfoManager>.Instance.getPetTime(mPetIndex);                
                System.TimeSpan ts2;
                System.DateTime now2 = Singleton<TimeManager>.Instance.Now;

                ts2 = now2.Subtract(System.DateTime.Parse(timeStr2));
                // One gem per full 30 minutes, capped at 30: 95 minutes gives 95 / 30 = 3.17,
                // truncated to 3, and 15 hours or more gives 30.
                reward = Mathf.Min((int)(ts2.TotalMinutes / 30), 30);

                Singleton<UserInfoManager>.Instance.addGem(reward);
                
                // 사운드
                Singleton<AudioManager>.Instance.Play("e_4_2");
                
                // 텍스트 출력
                mLabelText.text = "+" + reward;
                mLabelText.gameObject.SetActive(true);
                
                // 파티클 출력 
                GetComponentInParent<Scene>().SendMessage ("onParticleGem", mLabelText.gameObject);
                break;
            case Integers.PET_DOG: // 랜덤 체크 확인 
                // rand runs from 0 to 99: below 60 pays gold (60 in 100), 60 to 89 pays gems (30
                // in 100), and 90 to 99 pays a ticket (10 in 100).
                int rand = UnityEngine.Random.Range(0, 100);
                if (rand < 60) { // 골드
                    // 200 to 300 gold, since the upper bound is excluded.
                    reward = UnityEngine.Random.Range(200, 301);
                    Singleton<UserInfoManager>.Instance.addGold(reward);
                    
                    // 사운드
                    Singleton<AudioManager>.Instance.Play("e_4_1");
                    
                    // 텍스트 출력
                    mLabelText.text = "+" + reward;
                    mLabelText.gameObject.SetActive(true);
                    
                    // 파티클 출력 
                    GetComponentInParent<Scene>().SendMessage ("onParticleGold", mLabelText.gameObject);
                }
                else if (rand < 90) { // 보석 
                    // 8 to 12 gems.
                    reward = UnityEngine.Random.Range(8, 13);				                
                    Singleton<UserInfoManager>.Instance.addGem(reward);
                    
                    // 사운드
                    Singleton<AudioManager>.Instance.Play("e_4_2");
                    
                    // 텍스트 출력 
                    mLabelText.text = "+" + reward;
                    mLabelText.gameObject.SetActive(true);
                    
                    // 파티클 출력 
                    GetComponentInParent<Scene>().SendMessage ("onParticleGem", mLabelText.gameObject);
                }
                else { // 입장권
                    // One ticket, the same as the rabbit.
                    reward = 1;
                    Singleton<UserInfoManager>.Instance.addTicket(reward);
                    
                    // 사운드
                    Singleton<AudioManager>.Instance.Play("e_4_4");
                    
                    // 텍스트 출력
                    mLabelText.text = "+" + reward;
                    mLabelText.gameObject.SetActive(true);
                    
                    // 파티클 출력 
                    GetComponentInParent<Scene>().SendMessage("onParticleTicket", mLabelText.gameObject);
                }
                break;
        }
        
        
        // 보상 지급 시간 초기화 
        Singleton<UserInfoManager>.Instance.setPetTime(mPetIndex, Singleton<TimeManager>.Instance.Now.ToString());
        
        // 시간차로 텍스트 숨기기 
        Invoke("hideLabelText", 2f);
        // 이벤트 갱신 
        Singleton<EventManager>.Instance.refresh();
    }
    #endregion
}
