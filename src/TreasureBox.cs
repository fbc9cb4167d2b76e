/*
 * Animates a treasure box: until it is opened, a coroutine replays the idle animation with a sound
 * every 3 to 9 seconds. Opening plays the open animation and shows the reward label, and the box
 * destroys itself when that animation ends.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class TreasureBox : MonoBehaviour {
	public SkeletonAnimation mSkelAnim;
	public bool mIsOpen;

	public UILabel mLabelText;

	void Start () {
		mSkelAnim.state.End += OnEnd;

		StartCoroutine (stayAnimation());
	}

	IEnumerator stayAnimation() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(3, 10));

			// The flag is checked after the wait, so a box opened during the wait never replays
			// its idle animation.
			if (mIsOpen) yield break;

			mSkelAnim.state.SetAnimation (0, "1_default", false);
			Singleton<AudioManager>.Instance.Play("e_10");
		}
	}

	// 보상을 획득하는 모습.
	public void openAnimation(int value) {
		mIsOpen = true;

		mSkelAnim.state.ClearTrack (0);
		mSkelAnim.state.SetAnimation (0, "2_open", false);

		mLabelText.gameObject.layer = GetComponentInParent<UIPanel>().gameObject.layer;
		mLabelText.gameObject.SetActive(true);
		mLabelText.text = "+" + value.ToString ();

		SceneBase.Instance.setMiddleCount (2);
	}


	// 보상모션이 끝나면 없어짐.
	void OnEnd(Spine.AnimationState state, int trackIndex) {
		if (state.GetCurrent (trackIndex).ToString ().Equals ("2_open")) {
			Destroy (gameObject);
		}
	}
}
