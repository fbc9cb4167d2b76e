/*
 * Fills a UIGrid with one GridItemAdventure cell per character from selectCharectersForAdventure
 * on the first call. Later calls don't rebuild the list; they only hide each cell's check marker
 * and scroll back to the start. mItems keeps the created cells, and an empty or null result leaves
 * it empty, so the next call tries to build again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollViewAdventure : MonoBehaviour
{
	public UIGrid mGrid;
	private GameObject mPrefab;
	ArrayList mItems = new ArrayList();

	// Use this for initialization
	public void updateItems()
	{
		if (mPrefab == null)
		{
			// The prefab is loaded from Resources once and then reused from the cache.
			mPrefab = Resources.Load("Prefab/AdventureGridItem") as GameObject;
		}
		if (mItems.Count > 0)
		{
			for (int i=0; i< mItems.Count; i++)
			{
				GameObject child = (GameObject)mItems[i];
				GridItemAdventure item = child.GetComponent<GridItemAdventure>();
				item.mSpriteCheck.SetActive(false);
			}
			GetComponent<UIScrollView>().SetDragAmount(0,0,false);
		}
		else
		{
            List<DBCharecter> datas = Singleton<DBManager>.Instance.selectCharectersForAdventure();

            if (datas != null)
            {
                for (int i = 0; i < datas.Count; i++)
                {	
                    GameObject child = Object.Instantiate(mPrefab, new Vector3(0,0,0), Quaternion.identity);
                    // Each cell is named after its character index, which gives it a distinct
                    // GameObject name.
                    child.name = datas[i].chIndex.ToString();
                    child.transform.parent = mGrid.transform;
                    child.transform.localScale = new Vector3(1,1,1);
                    
                    GridItemAdventure item = child.GetComponent<GridItemAdventure>();
                    item.setData(datas[i]);
                    mItems.Add(child);
                }
            }
			// Reposition lays out the newly parented cells, and ResetPosition then scrolls the
			// view to its start.
			mGrid.Reposition();
			GetComponent<UIScrollView>().ResetPosition();
		}
	}
}
