/*
 * Shows a popup that fades in its background and credits the player 200 gems on every call to
 * popup, then refreshes events; onOk hides it.
 */
using UnityEngine;

public class PopupGemParty : Layer {

	public UI2DSprite mSpriteAlphaBg;

	void Awake()
	{
		isStatic = true;
	}
	
	public override void onEndLayer()
	{
		onOk();
	}

	public void popup()
	{
		Singleton<AudioManager>.Instance.Play("e_15");
		TweenAlpha ta = mSpriteAlphaBg.GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		ta.PlayForward();
		
		gameObject.SetActive(true);

		Singleton<UserInfoManager>.Instance.addGem(200);
		Singleton<EventManager>.Instance.refresh();
		Singleton<AudioManager>.Instance.Play("e_4_2");
	}

	public void onOk()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		gameObject.SetActive(false);
	}
}
