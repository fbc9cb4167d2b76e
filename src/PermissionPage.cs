/*
 * Shows the permission explanation page with the TW or EN image set. The start button requests the
 * Android permission, hides the page and begins the intro.
 */
using UnityEngine;

public class PermissionPage : MonoBehaviour {
	public Sprite[]		sp_permissionImg_EN;
	public Sprite[]		sp_permissionImg_TW;

	public UI2DSprite[]	sp_img;

	public GameObject	ob_Popup;

	public SceneBase sceneBase;
	// Use this for initialization
	void Start () {
		// Slot i gets sprite i, so both sprite arrays must be at least as long as sp_img.
		for (int i = 0; i < sp_img.Length; i++) {
			if( SceneBase.LANGUAGE_TYPE.Equals("TW") ){
				sp_img[i].sprite2D =  sp_permissionImg_TW[i];
			}else{
				sp_img[i].sprite2D =  sp_permissionImg_EN[i];
			}
		}
	}

	public void onClick(GameObject _button){
		// Buttons are told apart by their GameObject name.
		if (_button.name.Equals("btn_touch")) {
			ob_Popup.SetActive (true);
		}
		else if (_button.name.Equals("btn_start")) {
			Day7AdPlugin.AndroidInterface.requestPermission ();
			gameObject.SetActive(false);
			sceneBase.IntroStart();
		}
	}
}
