/*
 * Shows a tooltip background and label that fade in over 0.5 s, stay for 2.5 s, then hide. A touch
 * while the tooltip is showing does nothing, and disabling the button cancels the tooltip and
 * hides it.
 */
using System.Collections;
using UnityEngine;

public class PrefabInfoButton : MonoBehaviour
{
	public UISprite mSpriteTextBg;

	public UILabel mLabelText;

	public void onShow()
	{
		if (!this.mSpriteTextBg.gameObject.activeSelf)
		{
			base.StartCoroutine(this.showText());
		}
	}

	private void OnDisable()
	{
		base.StopAllCoroutines();
		this.mSpriteTextBg.gameObject.SetActive(false);
		this.mLabelText.gameObject.SetActive(false);
	}

	private IEnumerator showText()
	{
		TweenAlpha bgTween = TweenAlpha.Begin(this.mSpriteTextBg.gameObject, 0.5f, 1f);
		TweenAlpha labelTween = TweenAlpha.Begin(this.mLabelText.gameObject, 0.5f, 1f);
		// Setting from after Begin makes both tweens start at alpha 0; the objects are activated
		// only once the frame has ended.
		bgTween.from = 0f;
		labelTween.from = 0f;
		yield return new WaitForEndOfFrame();
		this.mSpriteTextBg.gameObject.SetActive(true);
		this.mLabelText.gameObject.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		this.mSpriteTextBg.gameObject.SetActive(false);
		this.mLabelText.gameObject.SetActive(false);
		yield break;
	}
}
