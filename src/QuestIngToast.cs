/*
 * Shows a text toast and plays its animation; calling Stop before Play restarts the clip if a
 * toast is already showing.
 */
using UnityEngine;

public class QuestIngToast : MonoBehaviour {
	public UILabel mLabelText;
	public Animation mAnimation;
	
	public void showText(string text)	{
		mLabelText.text = text;
		gameObject.SetActive(true);
		mAnimation.Stop();
		mAnimation.Play();
	}
	
	public void onAnimationEnd() {
		gameObject.SetActive(false);
	}
}
