/*
 * Lists the shop pets in a scrolling grid and manages the pet package banner. The data is read in
 * Awake, so that OnEnable, which runs before Start on first activation, can use it. Start builds
 * the items once. Each enable decides whether the banner shows, based on pet purchases. The banner
 * is always hidden on disable, and BuyUIReset refreshes every item and hides it again.
 */
using UnityEngine;
using System.Collections;

public class LayoutShopPet : MonoBehaviour {

	public GameObject mBtnPetPackage;
    public UIScrollView mScrollView;
    public UIGrid mGrid;

	public UILabel Label_Tip_ment;

	private ArrayList mDatas;
	private GameObject mPrefab;

    void Awake()
    {
        mDatas = Singleton<JsonDataManager>.Instance.getShopPetInfo();
    }

	void Start () {
        mPrefab = Resources.Load("Prefab/ShopPet") as GameObject;

        updateLayout();

        string filename = Strings.getAssetBundleFile(ATLAS.SPECITEMS_13);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
        // The banner sprite name ends with the language code, such as "banner_pet_TW".
        mBtnPetPackage.GetComponent<UI2DSprite>().sprite2D = assetBundle.LoadAsset("banner_pet_" + SceneBase.LANGUAGE_TYPE, typeof(Sprite)) as Sprite;
	}

    void OnEnable()
    {
		bool checkpetbuy = false;

        // Pet indexes from 0 up to mDatas.Count are checked. The first bought pet hides the banner
        // and stops the loop. Each index found unbought before that turns the banner on.
        for (int i = 0; i <= mDatas.Count; i++)
        {
            checkpetbuy = Singleton<UserInfoManager>.Instance.getPetBuy(i);
            
            if(checkpetbuy){
                PackageBtnOFF(null);
                break;
            }
            mBtnPetPackage.SetActive(true);
        }

        if (SceneBase.LANGUAGE_TYPE.Equals("TW"))
		{
			Label_Tip_ment.fontSize = 25;
		}
		else
		{
			Label_Tip_ment.fontSize = 22;
		}

		Label_Tip_ment.text = Localization.Get("INFO_SHOP_3");

        GetComponentInParent<Scene>().SendMessage("enableLayout", this);
    }

	void OnDisable()
	{
		mBtnPetPackage.SetActive(false);
	}

    private void updateLayout()
    {
        for (int i = 0; i < mDatas.Count; i++)
        {
            GameObject obj = Instantiate(mPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            obj.name = i.ToString();
            obj.transform.parent = mGrid.transform;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);


            PrefabShopPet data = obj.GetComponent<PrefabShopPet>();
            data.setData(i,(DataShopPet)mDatas[i]);
        }

        mGrid.Reposition();
        gameObject.GetComponent<UIScrollView>().ResetPosition();
		// After the scroll reset, the scroll view is moved to a fixed local position of (0, 6, 0).
		mScrollView.gameObject.transform.localPosition = new Vector3(0f, 6f, 0f);
    }

    /// <summary>
    /// This takes an object sender like a SendMessage target. It calls BuyUIReset on every grid
    /// child and then hides the package banner.
    /// </summary>
    private void BuyUIReset(object sender)
    {
        int count = mGrid.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            GameObject obj = mGrid.transform.GetChild(i).gameObject;
			PrefabShopPet data = obj.GetComponent<PrefabShopPet>();
			data.BuyUIReset();
        }

		PackageBtnOFF(null);
	}

	private void PackageBtnOFF(object sender)
	{
		// The UIButton component is disabled as well as the object hidden.
		mBtnPetPackage.GetComponent<UIButton>().enabled = false;
		mBtnPetPackage.SetActive(false);
	}

}
