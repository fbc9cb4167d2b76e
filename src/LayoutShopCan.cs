/*
 * Fills a scrolling grid with one ShopItem per shop can entry from JsonDataManager, once on start.
 * Each enable sets the tip text and its font size by language, then reports to the parent Scene.
 */
using UnityEngine;
using System.Collections;

public class LayoutShopCan : MonoBehaviour {

    public UIScrollView mScrollView;
    public UIGrid mGrid;
    public UILabel Label_Tip_ment;

    private ArrayList mDatas;
    private GameObject mPrefab;

	void Start () {
        mPrefab = Resources.Load("Prefab/ShopItem") as GameObject;
        // Data is loaded in Start, so the first OnEnable, which Unity runs before Start, does not
        // touch it.
        mDatas = Singleton<JsonDataManager>.Instance.getShopCanInfo();

        updateLayout();
	}

    void OnEnable()
    {
        if (SceneBase.LANGUAGE_TYPE.Equals("TW"))
        {
            // Only "TW" gets the larger 25 font; every other language gets 22.
            Label_Tip_ment.fontSize = 25;
        }
        else
        {
            Label_Tip_ment.fontSize = 22;
        }

        Label_Tip_ment.text = Localization.Get("INFO_SHOP_2");

        GetComponentInParent<Scene>().SendMessage("enableLayout", this);
    }

    private void updateLayout()
    {
        // A null list leaves the grid empty.
        if (mDatas == null)
        {
            return;
        }

        for (int i = 0; i < mDatas.Count; i++)
        {
            GameObject obj = Instantiate(mPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            obj.name = i.ToString();
            obj.transform.parent = mGrid.transform;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);


            PrefabShopItem data = obj.GetComponent<PrefabShopItem>();
            // Each entry must be a DataShopCan, or the cast throws.
            data.setData((DataShopCan)mDatas[i]);
        }

        mGrid.Reposition();
        // This resets the UIScrollView on this GameObject itself, not mScrollView.
        gameObject.GetComponent<UIScrollView>().ResetPosition();
    }
}
