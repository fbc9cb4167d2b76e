/*
 * Town upgrade list popup. Start fills the grid once, with one item per build info entry. OnEnable
 * reloads both tip labels each time the popup is shown. Closing by button or by back key only
 * hides it, so the built items remain for the next open.
 */
using UnityEngine;
using System.Collections;

public class PopupTownUpgrade : Layer
{
	public GameObject mSpriteBg;

	public UIScrollView 				mScrollView;
	public UIGrid						mGrid;
	
	public UILabel 						mLabelTip1;
	public UILabel 						mLabelTip2;
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////
	public override void onEndLayer()
	{
		onClose();
	}
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////

	void Start ()
	{
		updateItems();
	}

	public override void OnEnable() {
		// The base call lets the Layer's own enable handling run too.
		base.OnEnable();
		// Replace turns a literal backslash-n in the tip text into a real line break.
		mLabelTip1.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_TOWN_UPGRADE_TOP).Replace("\\n", "\n");
		mLabelTip2.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_TOWN_UPGRADE_BOTTOM).Replace("\\n", "\n");
	}

	void updateItems(){
		GameObject original = Resources.Load("Prefab/TownUpgradeItem") as GameObject;

		ArrayList buildArray = Singleton<JsonDataManager>.Instance.getBuildInfo();

		for (int i = 0; i < buildArray.Count; i++){
			GameObject go = Instantiate(original, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			// Each item is named by its index, and setData receives that same index. Reparenting
			// keeps the world scale, so the local scale is reset to 1.
			go.name = i.ToString();
			go.transform.parent = mGrid.transform;
			go.transform.localScale = new Vector3(1, 1, 1);

			go.GetComponent<PrefabTownUpgradeItem>().setData(i);
		}

		// The grid and scroll view are repositioned once, after all items exist.
		mGrid.Reposition();
		mScrollView.ResetPosition();
	}

	public void popupAnimation() {
		gameObject.SetActive(true);
	}

	public void onClose()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
	
		gameObject.SetActive(false);
	}
}
