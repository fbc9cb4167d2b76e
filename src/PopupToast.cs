/*
 * Pops up a short text message, closes it after 1.5 seconds and destroys it. The static fields are
 * shared by every toast, so a toast enabled while another is still shown gets a panel depth one
 * above the last one, for example 10 and then 11.
 */
using UnityEngine;

public class PopupToast : MonoBehaviour
{
	public GameObject mSpriteBg;
	public UILabel mLabelText;

	public UIPanel mPanel;
	public static int                depthCount = 0;
	public static int                lastDepth = 0;

	void OnEnable ()
	{
		if (depthCount > 0) {
			mPanel.depth = lastDepth + 1;
		}
		
		lastDepth = mPanel.depth;
		depthCount ++;
	}

	void OnDisable() {
		depthCount --;
	}

	public void onPoppupOutEnd() {
		Destroy(gameObject);
	}

	public void popupAnimation(string text) {
		
		Singleton<AudioManager>.Instance.Play("e_15");
		
		gameObject.SetActive(true);
		mLabelText.text = text;

		AnimationUtil.PopupIn(mSpriteBg, null);
		
		// onOk runs PopupOut, whose end callback destroys this object.
		Invoke("onOk", 1.5F);
	}

	public void onOk()
	{
		AnimationUtil.PopupOut(mSpriteBg, onPoppupOutEnd);
		
	}
}
