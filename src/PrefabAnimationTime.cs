/*
 * Floating time label that tweens between two points and can then destroy itself.
 */
using UnityEngine;

public class PrefabAnimationTime : MonoBehaviour {

	public UILabel mLabelTime;

	public void setTime(float second) {
		// 1.5 shows "-1.5", 3 shows "-3" and 0.5 shows "-.5", since # drops zero digits.
		mLabelTime.text = string.Format("-{0:#.#}", second);
	}
	
	public void startAnimation(Vector3 from, Vector3 to) {
		TweenPosition posAnim = GetComponent<TweenPosition>();

		posAnim.from = from;
		posAnim.to = to;
		
		posAnim.enabled = true;
	}

	public void onAnimationEnd() {
		Destroy(gameObject);
	}
}
