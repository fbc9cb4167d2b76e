/*
 * Plays a library prop's Spine animations one after another while enabled: a coroutine started in
 * OnEnable picks the rare 2_random or the usual 1_library, plays it once and waits until the End
 * handler subscribed in Start clears mIsPlaying.
 */
using System.Collections;
using UnityEngine;

public class TownLibrary : TownObject
{

    #region Public
    public SkeletonAnimation mSkelAnim;
    public bool mIsPlaying;
    #endregion


    #region TownLibrary
    IEnumerator startAnimation()
    {
        while (true)
        {
            // Values 91 to 99 pass, so 2_random is picked 9 times in 100.
            if (Random.Range(0, 100) > 90)
            {
                mSkelAnim.state.SetAnimation(0, "2_random", false);
                mIsPlaying = true;
            }
            else
            {
                mSkelAnim.state.SetAnimation(0, "1_library", false);
                mIsPlaying = true;
            }

            // Checks once per frame until OnAnimationEnd clears the flag.
            while (mIsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    #endregion


    #region Init & Update Delete
    void Start()
    {
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 3001;
        mSkelAnim.state.End += OnAnimationEnd;
    }
    void OnAnimationEnd(Spine.AnimationState state, int trackIndex)
    {
        mIsPlaying = false;
    }
    #endregion


    #region Delete
    void OnEnable()
    {
        StartCoroutine(startAnimation());
    }

    void OnDisable()
    {
        // Stops the animation loop; OnEnable starts a new one.
        StopAllCoroutines();
    }
    #endregion
}
