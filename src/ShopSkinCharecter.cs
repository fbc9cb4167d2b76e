/*
 * Previews a character in a given skin: setChIndex loads the character's Spine skeleton, applies
 * the skin name passed in and starts the walk loop.
 */
using UnityEngine;

public class ShopSkinCharecter : MonoBehaviour
{
    public SkeletonAnimation mSkelAnim;


    /* 캐릭터 정보 셋팅
     * chIndex = 0 ~ 5
     */

    public void setChIndex(int chIndex, string skinName)
    {
        // spine data
        string repName = string.Format("Spine/ch{0:D}_SkeletonData", chIndex + 1);
        mSkelAnim.skeletonDataAsset = Singleton<ResourcesManager>.Instance.load(repName) as SkeletonDataAsset;
        mSkelAnim.initialSkinName = skinName;
        mSkelAnim.Reset();
        // 뎁스설정 (1000f * 0)
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 3001;

        // Set after Reset, which rebuilds the skeleton with the new asset and skin.
        mSkelAnim.state.SetAnimation(0, "2_walk", true);

    }
}
