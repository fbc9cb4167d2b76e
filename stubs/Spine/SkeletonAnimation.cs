// Stand-in for spine-unity's SkeletonAnimation (2.x, global namespace): holds the Spine
// AnimationState and Skeleton and advances the state in game time. Nothing is drawn.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;

	Spine.AnimationState mState;
	Spine.Skeleton mSkeleton;

	public Spine.AnimationState state
	{
		get
		{
			if (mState == null) Reset();
			return mState;
		}
	}

	public Spine.Skeleton skeleton
	{
		get
		{
			if (mSkeleton == null) Reset();
			return mSkeleton;
		}
	}

	/// <summary>Rebuilds the skeleton and a new, empty animation state (as after swapping the data asset).</summary>
	public void Reset()
	{
		mSkeleton = new Spine.Skeleton();
		mState = new Spine.AnimationState();
	}

	protected void Update()
	{
		if (mState != null) mState.Update(Time.deltaTime);
	}
}
