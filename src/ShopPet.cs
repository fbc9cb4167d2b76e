/*
 * Shows a shop pet's Spine skeleton and, once setPetIndex has loaded one, switches it every 10 to
 * 14 seconds to a random looping motion from MOTIONS.
 */
using UnityEngine;

public class ShopPet : TownObject
{


    #region private
    private static string[] PET_NAMES = {
        "pet_chick_SkeletonData",
        "pet_rabbit_SkeletonData",
        "pet_cat_SkeletonData"
    };

    private static string[] MOTIONS = {
        "1_loading",
        "2_walk",
        "3_motion",
        "4_touch",
        "5_put up"
    };

    private float mStatusTime;
    #endregion


    #region public
    public SkeletonAnimation mSkelAnim;
    private int mPetIndex = -1;
    #endregion


    #region init & Update
    public void setPetIndex(int index)
    {
        // index must be 0, 1 or 2 for the three PET_NAMES entries; these names are loaded without
        // a folder prefix.
        string repName = PET_NAMES[index];

        mSkelAnim.skeletonDataAsset = Singleton<ResourcesManager>.Instance.load(repName) as SkeletonDataAsset;
        mSkelAnim.Reset();
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 3001;

        // Set last, so Update starts picking motions only once the skeleton is loaded.
        mPetIndex = index;
    }
    #endregion


    #region Update
    void Update()
    {
        if ((mPetIndex != -1) && (mSkelAnim != null))
        {
            if (mStatusTime <= 0f)
            {
                // Int Random.Range excludes the top, giving 10 to 14 seconds; mStatusTime starts
                // at 0, so the first motion is picked on the first frame after setup.
                mStatusTime = Random.Range(10, 15);

                // Any of the five motions, looping until the next pick.
                mSkelAnim.state.SetAnimation(0, MOTIONS[Random.Range(0, MOTIONS.Length)], true);
            }

            mStatusTime -= Time.deltaTime;
        }
    }
    #endregion
}
