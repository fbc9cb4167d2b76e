/*
 * Drives a collapsible panel of social share buttons. A tap picks a network by button name (1
 * facebook, 2 twitter, 3 youtube, 4 instagram); if its reward is unclaimed, a confirm popup
 * appears, and onShare opens the share URL and sets mReward. When the app resumes from pause with
 * mReward set, setReward grants gold once for that network. A separate twitter image prompt
 * appears on the second call of TwitterSharePopup, and gold is granted when the post-success event
 * arrives.
 */
using System;

using UnityEngine;

public class btnShareBox : MonoBehaviour
{
	public GameObject Grid_share;

	public GameObject btn_facebook;
	public GameObject btn_twitter;
	public GameObject btn_youtube;
	public GameObject btn_instar;
	public GameObject btn_OnOFF;

	public UISprite sp_BG_ON;
	public UISprite sp_BG_OFF;

	/// <summary>
	/// Entries are indexed by mRewardIndex minus one: element 0 is facebook and element 3 is
	/// instagram.
	/// </summary>
	public GameObject[] ShareGoldBox;

	/// <summary>
	/// The value 0 means no network is pending.
	/// </summary>
	private int mRewardIndex = 0;
	/// <summary>
	/// This is set when a share URL is opened and checked when the app resumes.
	/// </summary>
	private bool mReward = false;

	/// <summary>
	/// True means the panel is expanded.
	/// </summary>
	private bool mPageOnOff = true;

	private int bg_height;
	private int btn_height;

	void OnEnable()
	{
		Singleton<TwitterManager>.Instance.OnTwitterPostSuccess += OnTwitterPostSuccess;
	}

	void OnDisable()
	{
		Singleton<TwitterManager>.Instance.OnTwitterPostSuccess -= OnTwitterPostSuccess;
	}

	void Start()
	{
		// TW shows the instagram button in place of twitter; both branches use the same heights.
		if (SceneBase.LANGUAGE_TYPE.Equals("TW"))
		{
			btn_instar.SetActive(true);
			btn_twitter.SetActive(false);
			bg_height = 345;
			btn_height = -44;
		}
		else
		{
			btn_instar.SetActive(false);
			btn_twitter.SetActive(true);
			bg_height = 345;
			btn_height = -44;
		}

		sp_BG_ON.height = bg_height;
		btn_OnOFF.transform.localPosition = new Vector2(-288, btn_height);
	}

	public void onClick()
	{
		// Collapsing hides the grid and the ON background, shows the OFF background and moves the
		// button to y 220; expanding puts it back at btn_height.
		if (mPageOnOff)
		{
			Grid_share.SetActive(false);
			sp_BG_ON.gameObject.SetActive(false);
			sp_BG_OFF.gameObject.SetActive(true);

			btn_OnOFF.GetComponent<Animation>().Play("btnShareAni_On");
			btn_OnOFF.transform.localPosition = new Vector2(-288, 220);
		}
		else
		{
			Grid_share.SetActive(true);
			sp_BG_ON.gameObject.SetActive(true);
			sp_BG_OFF.gameObject.SetActive(false);

			btn_OnOFF.GetComponent<Animation>().Play("btnShareAni_Off");
			btn_OnOFF.transform.localPosition = new Vector2(-288, btn_height);
		}
		mPageOnOff = !mPageOnOff;
	}

	public void onClick_share(GameObject _button)
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		string sTitle = string.Empty;
		string sPopup = string.Empty;

		if (_button.name.Equals("btn_facebook"))
		{
			mRewardIndex = 1;
			sTitle = Localization.Get("FACE_BOOK_SHARE_1");
			sPopup = Localization.Get("FACE_BOOK_SHARE_3");
		}

		else if (_button.name.Equals("btn_twitter"))
		{
			mRewardIndex = 2;
			sTitle = Localization.Get("TWITTER_SHARE_1");
			sPopup = Localization.Get("TWITTER_SHARE_2");
		}
		else if (_button.name.Equals("btn_youtube"))
		{
			mRewardIndex = 3;
			sTitle = Localization.Get("YOUTUBE_SHARE_1");
			sPopup = Localization.Get("YOUTUBE_SHARE_2");
		}
		else if (_button.name.Equals("btn_instar"))
		{
			mRewardIndex = 4;
			sTitle = Localization.Get("INSTAR_SHARE_1");
			sPopup = Localization.Get("INSTAR_SHARE_2");
		}


		//미보상 일때만 이벤트 수행.
		if (!Singleton<UserInfoManager>.Instance.getSns(mRewardIndex))
		{
			SceneBase.Instance.popupOKCancel.popupAnimation(
				 sTitle
				,() =>
				{
					onShare();
				}
				,() =>
				{
					onCancel();
				}
				,sPopup
				,Localization.Get("FACE_BOOK_SHARE_2"));
		}
		else
		{
			onShare();
		}
	}

	public void onShare()
	{
		mReward = true;
		// 페이스북 공유
		if (mRewardIndex == 1)
		{
			if (SceneBase.LANGUAGE_TYPE == "TW")
			{
				Application.OpenURL(Strings.FACE_BOOK_TW);
			}
			else
			{
				Application.OpenURL(Strings.FACE_BOOK_EN);
			}
		}
		// 트위터 공유
		if (mRewardIndex == 2) Application.OpenURL(Strings.TWITTER_SHARE);
		// 유투브 공유
		else if (mRewardIndex == 3)
		{
			if (SceneBase.LANGUAGE_TYPE == "TW")
			{
				Application.OpenURL(Strings.TOUTUBE_SHARE_TW);
			}
			else
			{
				Application.OpenURL(Strings.TOUTUBE_SHARE_EN);
			}
		}
		// 인스타그램
		if (mRewardIndex == 4) Application.OpenURL(Strings.INSTAR_SHARE);
	}

	/// <summary>
	/// Declining marks the network as rewarded without any gold and hides its box, so the popup
	/// never appears for it again.
	/// </summary>
	public void onCancel()
	{
		// db에 받은 정보를 입력함.
		Singleton<UserInfoManager>.Instance.setSns(mRewardIndex, true);
		// 완료 인터페이스 삭제.
		ShareGoldBox[mRewardIndex - 1].SetActive(false);
		mRewardIndex = 0;
		mReward = false;
	}

	void setReward(int index)
	{
		// The pending state is cleared first, so each resume handles at most one share.
		mRewardIndex = 0;
		mReward = false;

		// 이미 보상을 받았으면 종료.
		if (Singleton<UserInfoManager>.Instance.getSns(index))
		{
			return;
		}

		// 완료 체크 표시.
		ShareGoldBox[index - 1].SetActive(false);
		// 골드 지급.
		Singleton<UserInfoManager>.Instance.addGold(Integers.GOLD_SHERE[index]);

		// db에 받은 정보를 입력함.
		Singleton<UserInfoManager>.Instance.setSns(index, true);
		// 소리
		Singleton<AudioManager>.Instance.Play("e_4_1");
		// 보상체크.
		Singleton<EventManager>.Instance.refresh();

		// The cloud save runs after the gold and the flag are stored, so both are included.
		Singleton<CloudDataManager>.Instance.TryCloudSave();
		

		// The toast shows the same GOLD_SHERE entry that was just granted.
		string sToast = string.Format(Localization.Get("STRING_GET_GOLD"), Integers.GOLD_SHERE[index]);
		SceneBase.Instance.showToast(sToast);
	}

	void OnApplicationPause(bool pause)
	{
		// Resuming after the browser that onShare opened grants the reward, whether or not
		// anything was posted.
		if (!pause)
		{
			if (mReward)
			{
				setReward(mRewardIndex);
			}
		}
	}

	public void TwitterSharePopup()
	{
		// The counter lives on SceneBase and grows on each call; the prompt appears only on
		// exactly the second call, if the twitter share is not yet done.
		SceneBase.Instance.mTwitterIndex++;

		if (SceneBase.Instance.mTwitterIndex == 2 && !Singleton<UserInfoManager>.Instance.getTwitterShare())
		{
			SceneBase.Instance.popupOKCancel.popupAnimation(
				Localization.Get("TWITTER_IMG_SHARE_1")
				,() =>
				{
					TwitterShare();
				}
				,() =>
				{
					TwitterShareCancel();
				}
				,Localization.Get("TWITTER_IMG_SHARE_3")
				,Localization.Get("TWITTER_IMG_SHARE_2"));
		}
	}

	public void TwitterShare()
	{
		if (Singleton<UserInfoManager>.Instance.getTwitterShare())
		{
			return;
		}
		// The flag is stored before posting, so the prompt is not offered again even if the post
		// fails.
		Singleton<UserInfoManager>.Instance.setTwitterShare();

		string path = string.Format("Shere/{0}/twitter", SceneBase.LANGUAGE_TYPE);
		Texture2D sample = Resources.Load(path, typeof(Texture2D)) as Texture2D;

		Singleton<TwitterManager>.Instance.TwitterPostSend(Localization.Get("TEXT_POPUP_EVENT"), sample);
	}

	public void TwitterShareCancel()
	{
		// Cancelling also sets the flag, which permanently stops the prompt.
		Singleton<UserInfoManager>.Instance.setTwitterShare();
	}

	public void OnTwitterPostSuccess(bool result)
	{
		if (result)
		{
			// While this box is enabled, every successful twitter post reported by TwitterManager
			// grants 300 gold and saves to the cloud.
			Singleton<UserInfoManager>.Instance.addGold(300);
			Singleton<EventManager>.Instance.refresh();

			Singleton<CloudDataManager>.Instance.TryCloudSave();

			SceneBase.Instance.showToast(Localization.Get("TEXT_TWITTER_SUCCESS"));
		}
	}
}
