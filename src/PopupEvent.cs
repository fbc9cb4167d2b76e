/*
 * Grants gold once per social action: posting to Facebook (index 0), posting to Twitter (index 1),
 * or visiting one of three pages (indexes 2 to 4). Posts are rewarded from the posting-complete
 * callbacks. Page visits record mRewardIndex and pay out when the app pauses after opening the
 * link. The setSns flags persist which rewards were taken, and closing the popup hides main button
 * 1 once all of them are claimed.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using SA.Common.Pattern;
using SA.Android.Utilities;


public class PopupEvent : Layer
{
	public UIButton[]		mButtons;
	public GameObject[]		mSpriteCompletes;
	public UILabel[]		mLabels;

	public GameObject		mSpriteBg;

	/// <summary>
	/// -1 means no page visit is pending. The view buttons set it to 2, 3 or 4.
	/// </summary>
	private int mRewardIndex = -1;
	
	public override void onEndLayer() { onClose(); }

	public void popupAnimation()
	{
		mRewardIndex = -1;
		
		gameObject.SetActive(true);

		// mLabels must have no more entries than GOLD_SHERE, since each label shows the gold
		// amount at its own index.
		for(int i=0; i<mLabels.Length; i++)
			mLabels[i].text					= Integers.GOLD_SHERE[i].ToString();

		for(int i=0; i<Integers.GOLD_SHERE.Length; i++)
		{
			// Rewards already claimed keep their button disabled and show the complete sprite.
			if(Singleton<UserInfoManager>.Instance.getSns(i))
			{
				mButtons[i].enabled		= false;
				mSpriteCompletes[i].SetActive(true);
			}
		}

		SPTwitter.Instance.Init();
	}

	public void onClose()
	{
		int sum = 0;
		for (int i = 0; i < Integers.GOLD_SHERE.Length; i++)
		{
			if (Singleton<UserInfoManager>.Instance.getSns(i))
				sum++;
		}

		// Main button 1 is switched off only when every reward index has its flag set.
		if (sum >= Integers.GOLD_SHERE.Length)
			Singleton<UserInfoManager>.Instance.setMainButtonActive(1, false);

		Singleton<AudioManager>.Instance.Play("e_1");

		gameObject.SetActive(false);
	}

	void OnApplicationPause(bool pause)
	{
		// Opening a page from a view button sends the app to the background, which triggers this
		// pause. The pending index is paid once and then reset, so pausing again pays nothing.
		if (pause && mRewardIndex > 0)
		{
			setReward(mRewardIndex);
			mRewardIndex = -1;
		}
	}

	// setReward
	private void setReward(int index)
	{
		// This only grants and records the reward. Callers decide when an index has been earned.
		mButtons[index].enabled = false;
		mSpriteCompletes[index].SetActive(true);

		Singleton<UserInfoManager>.Instance.addGold(Integers.GOLD_SHERE[index]);
		Singleton<UserInfoManager>.Instance.setSns(index, true);
		Singleton<AudioManager>.Instance.Play("e_4_1");
		Singleton<EventManager>.Instance.refresh();

		string message = string.Format(Localization.Get("STRING_GET_GOLD", true), Integers.GOLD_SHERE[index]);
		SceneBase.Instance.showToast(message);
	}

	#region Callback
	/* callback register  */
	public override void OnEnable()
	{
		base.OnEnable();

		SPTwitter.Instance.OnTwitterInitedAction	+= OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction		+= OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction	+= OnTwitterPost;

		SPFacebook.OnInitCompleteAction				+= OnFacebookInit;
		SPFacebook.OnAuthCompleteAction				+= OnFacebookAuth;
		SPFacebook.OnPostingCompleteAction			+= OnFacebookPost;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		
		SPTwitter.Instance.OnTwitterInitedAction	-= OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction		-= OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction	-= OnTwitterPost;

		SPFacebook.OnInitCompleteAction				-= OnFacebookInit;
		SPFacebook.OnAuthCompleteAction				-= OnFacebookAuth;
		SPFacebook.OnPostingCompleteAction			-= OnFacebookPost;
	}
	#endregion


	#region Twitter
	private void TwitterTextSend(string message)
	{
		if (!SPTwitter.Instance.IsAuthed)
		{
			SPTwitter.Instance.AuthenticateUser();
		}
		else
		{
			SPTwitter.Instance.Post(message);
		}
	}

	public Texture2D TextureFromSprite(Sprite sprite)
	{
		// A sprite narrower than its texture is one region of an atlas. That region's pixels are
		// copied into a new texture of the sprite's size, for example a 150-wide region of a
		// 1024-wide atlas. Otherwise the sprite's own texture is returned.
		if(sprite.rect.width != sprite.texture.width){
			Texture2D newText = new Texture2D((int)sprite.rect.width,(int)sprite.rect.height);
			Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x, 
			                                             (int)sprite.textureRect.y, 
			                                             (int)sprite.textureRect.width, 
			                                             (int)sprite.textureRect.height );
			newText.SetPixels(newColors);
			newText.Apply();
			return newText;} 
		else
			return sprite.texture;
	}

	private IEnumerator TwitterScreenShotSend(string message)
	{
		// An unauthenticated user is sent to log in instead of posting. A successful login reaches
		// OnTwitterAuth, which starts this coroutine again, and that second run posts.
		if (!SPTwitter.Instance.IsAuthed)
		{
			SPTwitter.Instance.AuthenticateUser();
		}
		else
		{
			yield return new WaitForEndOfFrame();

			Sprite sprite = Resources.Load("Shere/twitter", typeof(Sprite)) as Sprite;

			SPTwitter.Instance.Post(message, TextureFromSprite(sprite));
		}
	}

	private void OnTwitterInit(TWResult res)
	{
		Debug.Log("OnTwitterInit : " + res.IsSucceeded);

		if (res.IsSucceeded)
			Debug.Log("SPTwitter.Instance.IsAuthed : " + SPTwitter.Instance.IsAuthed);
	}

	private void OnTwitterAuth(TWResult res)
	{
		Debug.Log("OnTwitterAuth : " + res.IsSucceeded);

		if (res.IsSucceeded)
		{
			// Retries the share after login, which also plays the click sound again.
			onTwitterLike();
		}
	}

	private void OnTwitterPost(TWResult res)
	{
		Debug.Log("OnTwitterPost : " + res.IsSucceeded);
		
		// Only a successful Twitter post earns reward index 1.
		if(res.IsSucceeded)
			setReward(1);
	}
	#endregion Twitter

	private void FacebookTextSend(string link, string linkName, string linkCaption, string linkDescription, string picture)
	{
		if (!SPFacebook.Instance.IsLoggedIn)
		{
			SPFacebook.Instance.Login();
		}
		else
		{
			SPFacebook.Instance.FeedShare(string.Empty, link, linkName, linkCaption, linkDescription, picture, string.Empty, string.Empty, string.Empty);
		}
	}

	private void OnFacebookInit()
	{
		Debug.Log("OnFacebookInit");

		if (SPFacebook.Instance.IsLoggedIn)
			Debug.Log("SPFacebook.Instance.IsLoggedIn : " + SPFacebook.Instance.IsLoggedIn);
	}

	private void OnFacebookAuth(FB_Result res)
	{
		Debug.Log("OnFacebookAuth : " + res.IsSucceeded);
	}
	
	private void OnFacebookPost(FB_PostResult res)
	{
		Debug.Log("OnFacebookPost : " + res.IsSucceeded);
		
		// Only a successful Facebook feed share earns reward index 0. A login triggered by
		// FacebookTextSend does not post by itself.
		if(res.IsSucceeded)
			setReward(0);
	}


	public void onFacebookLike()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		FacebookTextSend("https://play.google.com/store/apps/details?id=com.welnebex.littlecannedboyglobal", "통조림소년", "통조림을 열면 주인님이 된다?", "선택 받은 입양인이 되어 앙증맞은 통조림소년들을 입양!\n내 최애캐♥는 누가 될까?", "https://images.example/ImgServer/thumbnail/2015-12-23/150.png");
	}

	public void onTwitterLike()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		StartCoroutine(TwitterScreenShotSend(Localization.Get("TEXT_POPUP_EVENT", true)));
	}

	public void onKasView()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		// Nothing is granted here; payment waits for the app to pause after the link opens.
		mRewardIndex = 2;
		Application.OpenURL("https://story.kakao.com/ch/examplegame");
	}

	public void onFacebookView()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		mRewardIndex = 3;
		Application.OpenURL("https://m.facebook.com/examplegame");
	}

	public void onTwitterView()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		mRewardIndex = 4;
		Application.OpenURL("https://twitter.com/examplegame?s=06");
	}
}
