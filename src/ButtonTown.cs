/*
 * Shows one town slot, whose index is the GameObject's name. It draws either an empty lot or the
 * slot's current building from the active theme's asset bundle, and adds a new badge when unseen
 * build stories exist. Start loads the bundle and draws once; after that, TownOpenNotification
 * redraws the slot while it is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonTown : MonoBehaviour {
	public UI2DSprite mSprite;
	public UISprite mSpriteNew;
	public GameObject Label_Town;
	
	private int mBuildIndex;
	private AssetBundle mAssetBundle;
	
	void Start(){
		int index = Singleton<UserInfoManager>.Instance.getThemaUse();
		string filename = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_THEMAS[index]);
		mAssetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
		updateUI();
	}
	
	void OnEnable() {
		Singleton<EventManager>.Instance.TownOpenNotification += updateUI;
	}
	
	void OnDisable() {
		Singleton<EventManager>.Instance.TownOpenNotification -= updateUI;
	}
	
	public void updateUI() {
		// The object's name must be a plain integer, or int.Parse throws.
		int townIndex = int.Parse(gameObject.name);
		mBuildIndex = Singleton<UserInfoManager>.Instance.getTownBuildInfo(townIndex);
		// A value of -1 means nothing is built: the slot shows the placeholder sprite and the town
		// label.
		if (mBuildIndex == -1) {
			GetComponent<UIButton>().normalSprite2D = mAssetBundle.LoadAsset("bg_22", typeof(Sprite)) as Sprite;
			Label_Town.SetActive(true);
			mSpriteNew.gameObject.SetActive(false);
		}else {
			Label_Town.SetActive(false);
			DataBuildInfo info = Singleton<JsonDataManager>.Instance.getBuildInfo(townIndex, mBuildIndex);
			GetComponent<UIButton>().normalSprite2D = mAssetBundle.LoadAsset(info.image, typeof(Sprite)) as Sprite;
		}
		
		List<DBBuildStory> new_builds = Singleton<DBManager>.Instance.findNewBuild(townIndex);
		// This check sets the badge, overriding the hide done above for an empty lot.
		if (new_builds.Count == 0) {
			mSpriteNew.gameObject.SetActive(false);
		}else {
			mSpriteNew.gameObject.SetActive(true);
		}
			
		mSprite.MakePixelPerfect();
		mSprite.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
	}
	
	public void onBuildTouch() {
		if (mBuildIndex == -1) {
			int town_index = int.Parse(gameObject.name);
			ArrayList townList = Singleton<JsonDataManager>.Instance.getBuildInfo();
			
			// For an empty lot, the can't-open toast shows the appear value of the town's first
			// build entry.
			DataBuildInfo info = (DataBuildInfo) ((ArrayList) townList[town_index]) [0];
			string message = string.Format(Localization.Get("MENT_CANT_OPEN_BUILD"), info.appear);
			SceneBase.Instance.showToast(message);
		}else {
			// For a built lot, this object is passed to the parent Scene's onBuildTouch.
			GetComponentInParent<Scene>().SendMessage("onBuildTouch", gameObject);
		}
	}
}
