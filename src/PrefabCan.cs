/*
 * One incubator slot in the incubator scene. updateLayout takes the slot's can, or null for a slot
 * not yet bought, and redraws the incubator sprites. It then shows the purchase offer, the shop
 * button, or the can button with its workers. Touch, open and buy actions are forwarded by message
 * to the parent SceneIncubator, and invite replaces the scene with the shop. The open flow first
 * announces the start, runs the open animation to its end, then sends onOpen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrefabCan : MonoBehaviour {
	
	private DBCan mDataCan;
	
	public UI2DSprite mSpriteCanBg;
	
	public UI2DSprite mSpriteCanFront;
	public UIButton   mBtnCan;
	public GameObject mCanOpen;
	public GameObject mBuy;
	
	public GameObject mShop;

	public UILabel 						mLabelBuyTitle;
	public UILabel 						mLabelBuyCost;
	public UISprite 					mSpriteBuyIcon;
	
    public GameObject mAnimations;
	public Animation mCanOpenAnimation;
	public UISprite[] mWorkers;
	
	/// <summary>
	/// Loaded once in Awake and reused for every sprite this slot loads.
	/// </summary>
	private AssetBundle mAssetBundle;

	void Awake() {
		string file = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_INCUBATOR);
		mAssetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(file);
	}

	public void updateIncubator(DataIncubatorUpgrade data) {
		mSpriteCanBg.sprite2D = mAssetBundle.LoadAsset(data.filename, typeof(Sprite)) as Sprite;
		// MakePixelPerfect sizes the widget to the sprite, then the scale is set back to 1 on x
		// and y.
		mSpriteCanBg.MakePixelPerfect();
		mSpriteCanBg.transform.localScale = new Vector3(1f,1f,0);	
    
		mSpriteCanFront.sprite2D = mAssetBundle.LoadAsset(data.filename+"_2", typeof(Sprite)) as Sprite;
		mSpriteCanFront.MakePixelPerfect();
		mSpriteCanFront.transform.localScale = new Vector3(1f,1f,0);	
	}

	public void updateWorker() {
		int count = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(Integers.INCUBATOR_WORKER);
		for (int i=0; i<mWorkers.Length; i++){
			// Example: worker upgrade 0 shows only worker 0, and upgrade 2 shows workers 0 to 2.
			// No worker shows once the can has ended. mDataCan must already be set by
			// updateLayout.
			if (count >= i && !mDataCan.isEnd){
				mWorkers[i].gameObject.SetActive(true);
			}else{
				mWorkers[i].gameObject.SetActive(false);
			}
		}
	}

	public void updateLayout(DBCan can, DataIncubatorUpgrade bucketData) {
		mDataCan = can;
	
		updateIncubator(bucketData);
		
		if (can == null){
			mShop.SetActive(false);
			mBtnCan.gameObject.SetActive(false);
			
			mSpriteCanFront.gameObject.SetActive(false);
			
			// The offer shown is the next size-up level: the current level plus one indexes that
			// upgrade list.
			int mIndexUpgrade = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(Integers.INCUBATOR_SIZEUP) + 1;
			
			ArrayList infos = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
	
			DataIncubatorUpgrade data = (DataIncubatorUpgrade)((ArrayList)infos[Integers.INCUBATOR_SIZEUP])[mIndexUpgrade];
		
			mLabelBuyTitle.text = data.name;
			mLabelBuyCost.text = data.price.ToString();

			switch(data.currency){
				case Integers.CURRENCY_GOLD:
					mSpriteBuyIcon.spriteName = "iteam_p0_f_2";
					break;
				case Integers.CURRENCY_GEM:	
					mSpriteBuyIcon.spriteName = "iteam_p0_f_3";
					break;
			}	
			
			mBuy.SetActive(true);
		}else{
			mBuy.SetActive(false);

			if (can.canClass > 0){
				mShop.SetActive(false);
				mBtnCan.gameObject.SetActive(true);
				// Group 3 uses the item_12 sprite set and other groups use item_11, each followed
				// by the can class.
				if (can.groupId == 3){
					mBtnCan.normalSprite2D = mAssetBundle.LoadAsset("item_12_" + can.canClass, typeof(Sprite)) as Sprite;
				}else{	
					mBtnCan.normalSprite2D = mAssetBundle.LoadAsset("item_11_" + can.canClass, typeof(Sprite)) as Sprite;
				}
			}else{	
				mBtnCan.gameObject.SetActive(false);
				mShop.SetActive(true);
			}
		
			if (can.isEnd)
			{
				// An ended can shows the open prompt and disables the can button instead.
				openReady();
			}else{
				mBtnCan.enabled = true;
				mCanOpen.SetActive(false);
			}
		
			updateWorker();
		}
	}

	public void openReady(){
		mCanOpen.SetActive(true);
			mBtnCan.enabled = false;
			
		for (int i=0; i<mWorkers.Length; i++){
			mWorkers[i].gameObject.SetActive(false);
		}
	}

	public void onTouch() {
		GetComponentInParent<SceneIncubator>().SendMessage("onTouchCan");
	}
	
	private IEnumerator canOpenAnimation(){
		Singleton<AudioManager>.Instance.Play("e_5");

		mCanOpen.SetActive(false);
		mAnimations.SetActive(true);
		mCanOpenAnimation.Play();

		// Waits frame by frame until the animation stops, then hides it and sends onOpen.
		while(mCanOpenAnimation.isPlaying){
			yield return new WaitForEndOfFrame();
		}
		mAnimations.SetActive(false);
    	GetComponentInParent<SceneIncubator>().SendMessage("onOpen");
	}
	
	public void onCanOpen() {
		GetComponentInParent<SceneIncubator>().SendMessage("onCanOpenAnimationStart");
	
		StartCoroutine(canOpenAnimation());
	}

	public void onBuy() {
		GetComponentInParent<SceneIncubator>().SendMessage("onIncubatorBuy");
	}
	
	public void onInvite() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("index", 1);
		Singleton<SceneManager>.Instance.action(SceneManager.ACTION_REPLACE, "Shop", data);
	}

	void OnApplicationPause(bool pause) {
		if (!pause){
			// On resume, the can button sprite color is reset to white.
			mBtnCan.gameObject.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f);
		}
	}
}
