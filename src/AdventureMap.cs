/*
 * Places one icon per character along a fixed map route, at a point set by how far that
 * character's adventure has progressed. initData first destroys the icons from the previous call.
 * It then measures progress in steps of MIN_PER_CATEGORY minutes and looks that step up in
 * ADVENTURE_MAP_LOCATION.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdventureMap : MonoBehaviour {
	private List<PrefabAdventureMapIcon> mDatas;
	private GameObject mPrefab;

	void Start() {
		string filename = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_ADVENTURE);
		AssetBundle bundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
		GetComponent<UI2DSprite>().sprite2D = bundle.LoadAsset("map", typeof(Sprite)) as Sprite;
	}
	
	public void initData(List<DBCharecter> chDatas) {
		clearObjects();
		mDatas = new List<PrefabAdventureMapIcon>();
		
		// The prefab is loaded once and reused by later calls.
		if (mPrefab == null){
			mPrefab = Resources.Load("Prefab/AdventureMapIcon") as GameObject;
		}
		
		for (int i = 0; i < chDatas.Count; i++) {
			GameObject icon = Instantiate(mPrefab);

			int index = 0;
			if (chDatas[i].status == Integers.CH_ADVENTURE_ING) {
				DateTime start = DateTime.Parse(chDatas[i].adventureStartTime);
				System.DateTime now = Singleton<TimeManager>.Instance.Now;
				TimeSpan diff = now.Subtract(start);
				// Elapsed minutes are divided by the step size and truncated; for example, 35
				// minutes with a step of 10 gives index 3.
				index = (int)(diff.TotalMinutes / Integers.MIN_PER_CATEGORY);
			}else if (chDatas[i].status == Integers.CH_ADVENTURE_END) {
				// A finished adventure goes to the step for its class's full adventure time; any
				// other status stays at step 0.
				DataChInfo data = Singleton<DBManager>.Instance.getChInfo(chDatas[i].chIndex);
				DataClassInfo info = Singleton<JsonDataManager>.Instance.getClassInfo(data.chclass - 1);

				TimeSpan t = TimeSpan.Parse(info.adventureTime);
				index = (int)(t.TotalMinutes / Integers.MIN_PER_CATEGORY);
			}
			// Caps the step at 13, the last row read from the location table.
			index = ((index < 13) ? index : 13);
			
			int x = Integers.ADVENTURE_MAP_LOCATION[index, 0];
			int y = Integers.ADVENTURE_MAP_LOCATION[index, 1];
			
			// Reparenting keeps world scale, so local scale is reset to 1 afterward.
			icon.transform.parent = transform;
			icon.transform.localScale = new Vector3(1, 1, 1);
			icon.transform.localPosition = new Vector3(x, y, 1);
			icon.GetComponent<PrefabAdventureMapIcon>().setData(chDatas[i]);
			mDatas.Add(icon.GetComponent<PrefabAdventureMapIcon>());
		}
	}
	
	private void clearObjects() {
		if (mDatas != null) {
			for (int i = 0; i < mDatas.Count; i++) {
				Destroy(mDatas[i].gameObject);
			}
			mDatas = null;
		}
	}
}
