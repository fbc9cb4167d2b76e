/*
 * Runs the town screen. Awake and Start load the chosen theme's backgrounds and weather effects,
 * spread town characters, bought pets and pending treasure boxes across two character layers, and
 * may open a review popup after a delay. Update handles taps: a tap on a character or pet drags it
 * with the scroll view disabled, and a tap on a closed treasure box grants gold or gems and
 * updates quest counts. Releasing the button ends the drag. The public handlers open popups or
 * switch to the Library or Shop scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneTown : Scene
{
	public Camera mCamera;
	public UIScrollView mScrollView;
	
	public PopupTownUpgrade mPopupTownUpgrade;
	public PopupBuildInfo mPopupBuildInfo;
	public PopupVideo mPopupVideo;
	public PopupReview mPopupReview;

	public GameObject[] mBuildings;
	public GameObject[] mLayerCharecters;

	/// <summary>
	/// Loaded on the first createTreasureBox call and reused after that.
	/// </summary>
	private GameObject mPrefabTreasureBox;

	private bool mMouseState = false;
	/// <summary>
	/// While mMouseState is true, Update moves mDragTarget to follow the cursor, and mOffset keeps
	/// the grab point.
	/// </summary>
	private TownObject mDragTarget;
	private Vector3 mOffset;
	
	private UIDragScrollView mDragScrollView;
	
	private List<DBCharecter> mTownCharecters;
	
	public GameObject mParticleGem;
	public GameObject mParticleGold;
	public GameObject mParticleTicket;
	
	public GameObject mEffectCloud;
	public GameObject mEffectWave;
	public GameObject mEffectSnow;
	public GameObject mEffectLeaves;
	public GameObject mEffectStar;
	
	public UI2DSprite[] mSpriteBackgrounds;
	
	private AssetBundle mAssetBundle;
	
	private int mTownCharectersCount = 0;
	
	/// <summary>
	/// Half-width of the spawn strip, so spawn x runs from -2100 up to 2099. Y_POSITION is indexed
	/// by layer 0 or 1.
	/// </summary>
	private readonly int X_SIZE = 2100;
	private readonly int[] Y_POSITION = { -160, -160 };
	
	void Awake()
	{
		// The theme bundle is fetched in Awake, so Start can load the background sprites from it.
		int useIndex = Singleton<UserInfoManager>.Instance.getThemaUse();
		string file = Strings.getAssetBundleFile(Strings.ASSETBUNDLE_THEMAS[useIndex]);
		mAssetBundle = AssetBundleManager.Instance.getAssetBundle(file);
	}
	
	void Start()
	{
		for (int i=0; i<mSpriteBackgrounds.Length; i++)
		{
			// Background i gets sprite "bg_t_(i+1)", so index 0 loads "bg_t_1".
			mSpriteBackgrounds[i].sprite2D = mAssetBundle.LoadAsset("bg_t_" + (i + 1), typeof(UnityEngine.Sprite)) as UnityEngine.Sprite;
		}

		mScrollView.SetDragAmount(0, 0, false);
		mDragScrollView = mScrollView.GetComponentInChildren<UIDragScrollView>();
		
		StartCoroutine(createSpineCharecters());
		StartCoroutine(createTreasureBoxs());
		
		int useIndex = Singleton<UserInfoManager>.Instance.getThemaUse();
		// Themes 0 to 5 each switch on their own effects; any other index shows none.
		switch (useIndex)
		{
		case 0:
			mEffectCloud.SetActive(true);
			break;
		case 1:
			mEffectCloud.SetActive(true);
			break;
		case 2:
			mEffectCloud.SetActive(true);
			mEffectLeaves.SetActive(true);
			break;
		case 3:
			mEffectCloud.SetActive(true);
			mEffectWave.SetActive(true);
			break;
		case 4:
			mEffectSnow.SetActive(true);
			break;
		case 5:
			mEffectStar.SetActive(true);
			break;
		};
		
		if (Singleton<UserInfoManager>.Instance.getReview() == false)
		{
			StartCoroutine(reviewCheck());
		}
		
		// Entries are indexed by pet number, so a bought pet i uses prefabPets[i].
		string[] prefabPets = {"Prefab/TownChick", "Prefab/TownRabbit", "Prefab/TownCat", "Prefab/TownHamster", "Prefab/TownRaccoon", "Prefab/TownDog" };
		for (int i=0; i<Integers.PET_MAX; i++)
		{
			if (Singleton<UserInfoManager>.Instance.getPetBuy(i) == false)
			{
				continue;
			}
			
			GameObject prefab = Resources.Load(prefabPets[i]) as GameObject;
			GameObject pet = Instantiate(prefab);
			// The integer Random.Range excludes its upper bound, so this picks layer 0 or 1.
			int randomParent = Random.Range(0, 2);
			int randomX = Random.Range(- X_SIZE, X_SIZE);
			
			setLayer(pet, mLayerCharecters[randomParent].layer);
			pet.transform.parent = mLayerCharecters[randomParent].transform;
			pet.transform.localScale = new Vector3(60, 60, 1);
			pet.transform.localPosition = new Vector3(randomX, Y_POSITION[randomParent], 0);
			
			pet.GetComponent<TownPet>().setPetIndex(i, randomParent);
		}
	}

	IEnumerator reviewCheck()
	{
		yield return new WaitForSeconds(3.0f);
		
		int canCount = Singleton<UserInfoManager>.Instance.getCanCount();
		int reviewCount = Singleton<UserInfoManager>.Instance.getReviewCount();
		// Raising the threshold by 10 before showing spaces the popups apart. For example, with
		// reviewCount 10 and canCount 12, the popup shows and the next threshold becomes 20.
		if (canCount >= reviewCount)
		{
			Singleton<UserInfoManager>.Instance.setReviewCount(reviewCount + 10);
			mPopupReview.popupAnimation();
		}
	}

	void createTreasureBox()
	{
		if (mPrefabTreasureBox == null)
		{
			mPrefabTreasureBox = Resources.Load("Prefab/TreasureBox") as GameObject;
		}
		
		// Placed the same way as pets, on a random layer and x, but at scale 110.
		int randomParent = Random.Range(0, 2);
		int randomX = Random.Range(- X_SIZE, X_SIZE);
		GameObject treasure = Instantiate(mPrefabTreasureBox);
		
		setLayer(treasure, mLayerCharecters[randomParent].layer);
		treasure.transform.parent = mLayerCharecters[randomParent].transform;
		treasure.transform.localScale = new Vector3(110, 110, 1);
		treasure.transform.localPosition = new Vector3(randomX, Y_POSITION[randomParent], 0);
	}
	
	IEnumerator createTreasureBoxs()
	{
		int treasureCount = Singleton<UserInfoManager>.Instance.getTreasureBoxCount();
		string treasureTime = Singleton<UserInfoManager>.Instance.getTreasureBoxTime();
		
		System.DateTime now = Singleton<TimeManager>.Instance.Now;
		while (true)
		{
			// Catches up on boxes due since the last saved time. Each step adds 20 to 80 minutes,
			// because the upper bound 81 is excluded. Example: saved time 10:00, now 11:30, with
			// draws of 30 then 70. 10:30 has passed, so one box is added. 11:40 is still ahead, so
			// the loop stops and 10:30 is saved. At the box maximum, or with no saved time, the
			// clock restarts from now.
			if (treasureCount >= Integers.TREASURE_BOX_MAX || string.Empty.Equals(treasureTime))
			{
				treasureTime = now.ToString();
				break;
			}
			
			System.DateTime gerationTime = System.DateTime.Parse(treasureTime);
			int term = Random.Range(20, 81);
			System.DateTime nextTime = gerationTime.Add(new System.TimeSpan(0, term, 0));
			if (System.DateTime.Compare(now, nextTime) < 0)
			{
				break;
			}
			
			treasureCount++;
			treasureTime = nextTime.ToString();
		}
		
		Singleton<UserInfoManager>.Instance.setTreasureBoxCount(treasureCount);
		Singleton<UserInfoManager>.Instance.setTreasureBoxTime(treasureTime);
		
		// One box is spawned per frame, so creation is spread over frames.
		while (treasureCount > 0)
		{
			createTreasureBox();
			treasureCount--;
			yield return new WaitForEndOfFrame();
		}
	}
	
	void addParticle(GameObject parent, GameObject particleObject)
	{
		GameObject particle;
		// The particle is placed at the parent's local origin, one unit forward in z.
		particle = Instantiate(
			particleObject, 
			new Vector3(0, 0, 0), 
			Quaternion.identity);
		
		particle.transform.parent = parent.transform;
		particle.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		particle.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
		
		ParticleSystem particleSystem = particle.GetComponent<ParticleSystem>();
		particleSystem.gameObject.SetActive(true);
		particleSystem.Play();
	}

	IEnumerator createSpineCharecters()
	{
		mTownCharecters = Singleton<DBManager>.Instance.selectCharectersForTown();
		if (mTownCharecters != null && mTownCharecters.Count > 0)
		{
			int n = mTownCharecters.Count;
			// Fisher–Yates shuffle: each pass swaps slot n with a random slot from 0 to n
			// inclusive, giving a random left-to-right order.
			while (n > 1)
			{
				n--;
				int k = Random.Range(0, n + 1);
				DBCharecter value = mTownCharecters[k];
				mTownCharecters[k] = mTownCharecters[n];
				mTownCharecters[n] = value;
			}
			
			GameObject prefab = Resources.Load("Prefab/SpineCharecter") as GameObject;
			// Spreads the characters evenly. With 4 characters the interval is 4200 / 4 = 1050, so
			// x is -2100, -1050, 0 and 1050. Characters alternate layers by i % 2, and the name is
			// layer * 100 + i, so i = 3 is named "103".
			int interval = X_SIZE * 2 / mTownCharecters.Count;
			for (int i=0; i<mTownCharecters.Count; i++)
			{
				int layerIndex = i % 2;
				GameObject charecterObject = Instantiate(prefab);
				charecterObject.name = ((layerIndex * 100) + i).ToString();
				
				setLayer(charecterObject, mLayerCharecters[layerIndex].layer);
				charecterObject.transform.parent = mLayerCharecters[layerIndex].transform;
				charecterObject.transform.localScale = new Vector3(60, 60, 1);
				charecterObject.transform.localPosition = new Vector3(- X_SIZE + i * interval, Y_POSITION[layerIndex], 0);
				
				charecterObject.GetComponent<TownCharecter>().setChIndex(mTownCharecters[i].chIndex, layerIndex);
				
				yield return new WaitForEndOfFrame();
			}
		}
	}
	
	/// <summary>
	/// Recursive, so every child of the hierarchy ends up on the same layer as the root.
	/// </summary>
	void setLayer(GameObject child, int layer)
	{
		child.layer = layer;
		for (int i=0; i<child.transform.childCount; i++)
		{
			setLayer(child.transform.GetChild(i).gameObject, layer);
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && getLayerCount() == 0)
		{
			Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
			// Every 2D collider along the ray is checked. The first hit with a known tag is
			// handled, and the loop breaks.
			RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray, Mathf.Infinity);
			for (int i=0; i<hits.Length; i++)
			{
				if (hits[i].collider != null)
				{
					string hitTag = hits[i].collider.gameObject.tag;
					if ("SpineCharecter".Equals(hitTag) || "SpinePet".Equals(hitTag))
					{
						mDragTarget = hits[i].collider.gameObject.GetComponent<TownObject>();
						mDragTarget.touchEnable(true);
						mMouseState = true;
						// Nudges the picked-up object 0.02 units up; mOffset then keeps it from
						// jumping to the cursor.
						mDragTarget.transform.Translate(0, 0.02f, 0);
					
						mOffset = mDragTarget.transform.position - mCamera.ScreenToWorldPoint(Input.mousePosition);
						mDragScrollView.enabled = false;
						break;
					} else if ("TreasureBox".Equals(hitTag))
					{
						TreasureBox target = hits[i].collider.gameObject.GetComponent<TreasureBox>();
						if (target.mIsOpen)
						{
							break;
						}

						int charecterCount = 1;
						if (mTownCharecters != null)
						{
							// At least 1, so the gold range never collapses to zero.
							charecterCount = mTownCharecters.Count <= 1 ? 1 : mTownCharecters.Count;
						}

						int random = Random.Range(0, 100);
						// Range(0, 100) gives 0 to 99, so only 99 passes, a 1% chance of 1 to 9
						// gems. Otherwise gold is drawn from 7 to 13 times the character count,
						// with the top excluded. With 5 characters, min is 35 and max is 65,
						// giving 35 to 64 gold.
						if (random > 98)
						{
							int gem = Random.Range(1, 10);
							Singleton<UserInfoManager>.Instance.addGem(gem);
							Singleton<EventManager>.Instance.refresh();
							Singleton<AudioManager>.Instance.Play("e_4_2");
							
							target.openAnimation(gem);
							addParticle(target.gameObject, mParticleGem);
						} else
						{
							int min = (int) (10 * charecterCount * 0.7f);
							int max = (int) (10 * charecterCount * 1.3f);
							int gold = Random.Range(min, max);
							Singleton<UserInfoManager>.Instance.addGold(gold);
							Singleton<EventManager>.Instance.refresh();
							Singleton<AudioManager>.Instance.Play("e_4_1");
							
							target.openAnimation(gold);
							addParticle(target.gameObject, mParticleGold);
						}
						
						// Lowers the saved box count, so an opened box is not spawned again on the
						// next visit.
						Singleton<UserInfoManager>.Instance.setTreasureBoxCount(Singleton<UserInfoManager>.Instance.getTreasureBoxCount() - 1);
						
						SceneBase.Instance.setDailyQuestData(Integers.QCODE_TREASURE_OPEN, 1);
						SceneBase.Instance.setQuestData(Integers.QCODE_TREASURE_OPEN);
						break;
					}
				}
			}
		} else if (Input.GetMouseButtonUp(0))
		{
			// A release always re-enables scrolling, whether or not anything was dragged.
			if (mDragTarget != null)
			{
				mDragTarget.touchEnable(false);
				mDragTarget = null;
			}
			mMouseState = false;
			mDragScrollView.enabled = true;
		}
		
		if (mMouseState == true && mDragTarget)
		{
			Vector3 position;
			position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
			mDragTarget.transform.position = mCamera.ScreenToWorldPoint(position) + mOffset;
		}
	}
	
	/// <summary>
	/// Drops the drag only when the sender is the object being dragged. Unlike a release, it leaves
	/// the scroll view's enabled state as it is.
	/// </summary>
	private void cancelDrag(object sender)
	{
		GameObject senderObject = (GameObject) sender;
		if (mDragTarget != null && senderObject.Equals(mDragTarget.gameObject))
		{
			if (mDragTarget != null)
			{
				mDragTarget.touchEnable(false);
				mDragTarget = null;
			}
			mMouseState = false;
		}
	}
	
	public void onBuildTouch(GameObject gameObject)
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		
		// The button's name is its building index: 0 opens the Library, and any other index opens
		// the info popup.
		int index = int.Parse(gameObject.name);
		if (index == 0)
		{
			SceneManager.Instance.action(SceneManager.ACTION_PUSHFORADD, "Library", null);
		} else
		{
			mPopupBuildInfo.popupAnimation(index);
		}
	}
	
	private void showStory(object sender)
	{
		int index = (int) sender;
		mBuildings[index].GetComponent<ButtonTown>().updateUI();
	}
	
	public void onUpgrade()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		mPopupTownUpgrade.popupAnimation();
	}
	
	public void upgradeBuild(int index)
	{
		mBuildings[index].GetComponent<ButtonTown>().updateUI();
	}
	
	public void onPet()
	{
		Dictionary<string, object> datas = new Dictionary<string, object>();
		// Opens the Shop on tab index 2; onTheme and onSkin use 3 and 4.
		datas.Add("index", 2);
		SceneManager.Instance.action(SceneManager.ACTION_REPLACE, "Shop", datas);
	}
	
	public void onTheme()
	{
		Dictionary<string, object> datas = new Dictionary<string, object>();
		datas.Add("index", 3);
		SceneManager.Instance.action(SceneManager.ACTION_REPLACE, "Shop", datas);
	}
	
	public void onSkin()
	{
		Dictionary<string, object> datas = new Dictionary<string, object>();
		datas.Add("index", 4);
		SceneManager.Instance.action(SceneManager.ACTION_REPLACE, "Shop", datas);
	}
	
	/// <summary>
	/// These handlers expect the sender to be the GameObject that receives the particle.
	/// </summary>
	void onParticleGold(object sender)
	{
		addParticle((GameObject) sender, mParticleGold);
	}
	
	void onParticleGem(object sender)
	{
		addParticle((GameObject) sender, mParticleGem);
	}
	
	void onParticleTicket(object sender)
	{
		addParticle((GameObject) sender, mParticleTicket);
	}
}
