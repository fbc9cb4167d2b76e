/*
 * Builds a share card for a character or an illustration in hidden UI and renders MainCamera into
 * a 720 by 1280 render texture. It crops the card's centered area and posts it with a message
 * through SPTwitter. If the user is not yet authenticated, the send method stores the capture
 * coroutine's name, and OnTwitterAuth starts it after a successful login. OnTwitterPost reports
 * through TwitterPostSuccess or TwitterPostFail and hides both cards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;

public class Capture : MonoBehaviour {
	public Camera MainCamera;
	public GameObject GetCh;
	public UILabel LabelClass;
	public UILabel LabelName;
	public UI2DSprite SpriteCh;

	public GameObject GetIllust;
	public UI2DSprite SpriteIllust;

	private string _message;
	/// <summary>
	/// Holds the capture coroutine to start once authentication succeeds; it is started by string,
	/// so it must match a method name exactly.
	/// </summary>
	private string _coroutineName;

	public Action TwitterPostSuccess;
	public Action TwitterPostFail;

	public Sprite sp_bg_EN;
	public Sprite sp_bg_TW;

	/// <summary>
	/// Handlers are added on every enable and removed on every disable, so only an enabled capture
	/// receives the results.
	/// </summary>
	public void OnEnable() {
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnTwitterAuth;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction += OnTwitterPost;
	}

	public void OnDisable() {
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnTwitterAuth;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction -= OnTwitterPost;
	}

	private void OnTwitterAuth(TWResult res) {
		if (res.IsSucceeded) {
			StartCoroutine(_coroutineName);
		} else if (TwitterPostFail != null) {
			TwitterPostFail();
		}
	}

	private void OnTwitterPost(TWResult res) {
		if (res.IsSucceeded) {
			if (TwitterPostSuccess != null) {
				TwitterPostSuccess();
			}
		} else if (TwitterPostFail != null) {
			TwitterPostFail();
		}
		GetCh.SetActive(false);
		GetIllust.SetActive(false);
	}

	public void SendTwitterGetCh(Sprite sprite, string title, string name, string message) {
		// Only the TW language type gets the TW background; every other language gets the EN one.
		if(SceneBase.LANGUAGE_TYPE == "TW"){
			GetCh.GetComponent<UI2DSprite>().sprite2D = sp_bg_TW;
		}else{
			GetCh.GetComponent<UI2DSprite>().sprite2D = sp_bg_EN;
		}
		SpriteCh.sprite2D = sprite;
		LabelClass.text = title;
		LabelName.text = name;
		_message = message;
		SpriteCh.MakePixelPerfect();
		// The character sprite is sized to native pixels, then shown at 70 percent.
		SpriteCh.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
		if (SA.Common.Pattern.Singleton<SPTwitter>.Instance.IsAuthed == false) {
			_coroutineName = "SendTwitterGetChCoroutine";
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
		} else {
			StartCoroutine("SendTwitterGetChCoroutine");
		}
	}

	public void SendTwitterGetIllust(Sprite sprite, string message) {
		SpriteIllust.sprite2D = sprite;
		_message = message;
		if (SA.Common.Pattern.Singleton<SPTwitter>.Instance.IsAuthed == false) {
			_coroutineName = "SendTwitterGetIllustCoroutine";
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
		} else {
			StartCoroutine("SendTwitterGetIllustCoroutine");
		}
	}
	
	private IEnumerator SendTwitterGetChCoroutine() {
		GetCh.SetActive(true);
		// The short wait after activation lets frames pass before the card is rendered.
		yield return new WaitForSeconds(0.1f);

        BoxCollider2D collider = GetCh.GetComponent<BoxCollider2D>();
        Texture2D texture = TakeScreenShot((int) collider.size.x,(int) collider.size.y);
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(_message, texture);
		GetCh.SetActive(false);
	}

	private IEnumerator SendTwitterGetIllustCoroutine() {
		GetIllust.SetActive(true);
		yield return new WaitForEndOfFrame();
		BoxCollider2D collider = GetIllust.GetComponent<BoxCollider2D>();
		int gameWidth = 720;
		int gameHeight = 1280;
		RenderTexture rt = new RenderTexture(gameWidth, gameHeight, 24);
		// The camera renders into rt instead of the screen until targetTexture is cleared.
		MainCamera.targetTexture = rt;
		
		yield return new WaitForEndOfFrame();
		int width = (int)collider.size.x;
		int height = (int)collider.size.y;
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
		MainCamera.Render();
		yield return new WaitForEndOfFrame();
		// ReadPixels copies from the active render texture, so rt must be made active first.
		RenderTexture.active  = rt;
		screenShot.ReadPixels(new Rect((gameWidth-width)/2, (gameHeight-height)/2, width, height), 0, 0);
		MainCamera.targetTexture = null;
		RenderTexture.active = null;
		
		yield return new WaitForEndOfFrame();

        SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(_message, screenShot);
		yield return new WaitForEndOfFrame();
		GetIllust.SetActive(false);
		// The render texture is released only after the post is sent and the card is hidden.
		Destroy(rt);
	}

	/// <summary>
	/// Does in a single call the same render, crop and restore steps that the illustration
	/// coroutine spreads over several frames.
	/// </summary>
	public Texture2D TakeScreenShot(int width, int height) {
		int gameWidth = 720;
		int gameHeight = 1280;
		RenderTexture rt = new RenderTexture(gameWidth, gameHeight, 24);
		MainCamera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
		MainCamera.Render();
		RenderTexture.active = rt;
		// Crops the centered area the size of the collider: a 600 by 800 collider reads from x 60,
		// y 240.
		screenShot.ReadPixels(new Rect((gameWidth-width)/2, (gameHeight-height)/2, width, height), 0, 0);
		MainCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		return screenShot;
	}
}
