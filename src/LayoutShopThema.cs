/*
 * Builds the theme shop grid from JsonDataManager data, one prefab per entry, and keeps each
 * item's PrefabShopThema so all of their buttons can be refreshed together.
 */
using UnityEngine;
using System.Collections;

public class LayoutShopThema : MonoBehaviour {
	public UIScrollView mScrollView;
	public UIGrid 		mGrid;

	public UILabel 		Label_Tip_ment;

	ArrayList 			mDatas;
	GameObject 			mPrefab;
	/// <summary>
	/// Filled in creation order by updateLayout, and walked by updateButtons.
	/// </summary>
	ArrayList			mItems = new ArrayList();

	// Use this for initialization
	void Start () {
		mPrefab = Resources.Load("Prefab/ShopThema") as GameObject;
		mDatas = Singleton<JsonDataManager>.Instance.getShopThemaInfo();
		updateLayout ();
	}

	void OnEnable() {
		if (SceneBase.LANGUAGE_TYPE.Equals("TW")) {
			Label_Tip_ment.fontSize = 25;
		}		
		else {
			Label_Tip_ment.fontSize = 22;
		}				
		Label_Tip_ment.text = Localization.Get("INFO_SHOP_4");
		GetComponentInParent <Scene>().SendMessage("enableLayout", this);
	}
	
	void updateLayout () {
		for (int i = 0; i < mDatas.Count; ++i) {
			GameObject obj = GameObject.Instantiate(mPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			// The object's name is its index in mDatas, the same index passed to setData.
			obj.name = i.ToString();
			obj.transform.parent = mGrid.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			
			PrefabShopThema thema = obj.GetComponent<PrefabShopThema>();
			DataShopThema data = (DataShopThema)mDatas[i];
			thema.setData(i, data);

			mItems.Add(thema);
		}

		mGrid.Reposition ();
		// Resets the UIScrollView on this same GameObject, not the one held in mScrollView.
		GetComponent<UIScrollView> ().ResetPosition ();
	}

	void updateButtons () {
		for (int i = 0; i < mItems.Count; ++i) {
			PrefabShopThema thema = (PrefabShopThema)mItems[i];
			thema.updateButton ();
		}
	}
}
