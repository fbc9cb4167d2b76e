/*
 * Builds a paged character gallery. Start loads the page and dot prefabs, then updateItems splits
 * the group 0 character list into pages of six, gives each page an indicator dot, and fills the
 * fixed per-tab pages from groups 1 and up. Pages and dots are added in the same order, so a
 * page's index is also its dot's index. When scrolling stops, onDragFinished finds the page
 * sitting at the panel's clip offset and updateDots highlights its dot. An "index" entry passed
 * through setDictionary opens the character info popup at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLibrary : Scene {
    public UIScrollView mScrollView;
    public UIGrid mGrid;
    
    public UIGrid mGridDot;
    private GameObject mPrefabDot;

    private GameObject mPrefabPage;
    private UIPanel mScrollViewPanel;
    /// <summary>
    /// Filled together in updateItems, so entry j of mPages and entry j of mDots always belong to
    /// the same page.
    /// </summary>
    private ArrayList mPages = new ArrayList();
    private ArrayList mDots = new ArrayList();

    public UILabel mLabelTip;

    public PrefabLibraryPage[] GroupPage;
    public GameObject[] Taps;
    /// <summary>
    /// Page whose dot is highlighted first; Start passes it to updateDots after the pages exist.
    /// </summary>
    private int mPage = 0;

    /// <summary>
    /// The prefabs must be loaded before updateItems, which instantiates them; updateDots runs last
    /// because it only colours dots that already exist.
    /// </summary>
    void Start()
    {
        mPrefabDot = Resources.Load("Prefab/LibraryDot") as GameObject;
        mPrefabPage = Resources.Load("Prefab/LibraryPage") as GameObject;

        updateItems();
        updateDots(mPage);
    }

    public override void setDictionary(Dictionary<string, System.Object> datas)
    {
        base.setDictionary(datas);

        if (datas.ContainsKey("index"))
        {
            // The value must be a boxed int, or the cast throws; it is passed on as a character
            // index, not as a page number.
            int index = (int)datas["index"];

            onTouchItem(index);
        }
    }

    void OnEnable()
    {
        // Tip text stores line breaks as a literal backslash-n pair, which is turned into a real
        // newline here.
        mLabelTip.text = JsonDataManager.Instance.getTip(Integers.TIP_LIBRARY_TOP).Replace("\\n", "\n");
    }


    private void updateItems()
    {
        //전체부분을 6개씩 Array
        List<DataChInfo> listCh = DBManager.Instance.getChInfosForGroup(0, true);
        // Page count is the ceiling of count / 6, for example 13 characters give 2 full pages plus
        // 1 page for the remainder, so 3 pages.
        int count = listCh.Count;

        int oneGroup = 6;
        int group = count / oneGroup;
        if ((count % oneGroup) > 0)
            group++;

        for (int j = 0; j < group; j++)
        {
            var item = Instantiate(mPrefabPage, new Vector3(0, 0, 0), Quaternion.identity);
            item.name = j.ToString();
            // Reparenting keeps the world scale, so the local scale is reset to 1 afterwards to
            // match the grid.
            item.transform.parent = mGrid.transform;
            item.transform.localScale = new Vector3(1f, 1f, 1f);

            PrefabLibraryPage page = item.GetComponent<PrefabLibraryPage>();
            int start = j * oneGroup;
            int i;
            // Slot i of page j shows list entry j * 6 + i; slots past the list end are hidden, so
            // on the last page of the 13 character example only slot 0 is active.
            for (i = 0; i < page.mItems.Length; i++)
            {
                if (listCh.Count > (start + i))
                {
                    page.mItems[i].gameObject.SetActive(true);
                    page.mItems[i].setChIndex(listCh[start + i]);
                }
                else
                {
                    page.mItems[i].gameObject.SetActive(false);
                }
            }

            var itemDot = Instantiate(mPrefabDot, new Vector3(0, 0, 0), Quaternion.identity);
            itemDot.name = j.ToString();
            itemDot.transform.parent = mGridDot.transform;
            itemDot.transform.localScale = new Vector3(1f, 1f, 1f);

            mPages.Add(item);
            mDots.Add(itemDot);
        }

        mGrid.Reposition();
        // Grid positions only exist after Reposition, so the scroll view is reset to its start
        // after that call.
        mScrollView.SetDragAmount(0f, 0f, false);

        mGridDot.Reposition();

        mScrollViewPanel = mScrollView.GetComponent<UIPanel>();
        // The drag callbacks are attached after the pages are built, because onDragFinished reads
        // mPages and mScrollViewPanel.
        mScrollView.onMomentumMove += onMomentumMove;
        mScrollView.onStoppedMoving += onDragFinished;

        // 탭별 페이지를 셋팅
        for (int i = 0; i < GroupPage.Length; i++)
        {
            // Tab i shows character group i + 1, since group 0 fills the scrolling pages; slots
            // past the end of that group's list keep the active state they already had.
            List<DataChInfo> listCh2 = DBManager.Instance.getChInfosForGroup(i + 1, true);

            for (int j = 0; j < GroupPage[i].mItems.Length; j++)
            {
                if (listCh2.Count <= j)
                {
                    break;
                }

                GroupPage[i].mItems[j].gameObject.SetActive(true);
                GroupPage[i].mItems[j].setChIndex(listCh2[j]);
            }
        }
    }
    

    private void onMomentumMove()
    {
        AudioManager.Instance.Play("e_2");
    }

    /// <summary>
    /// Picks the first page whose x position is within 200 units of the clip offset, for example a
    /// page at 720 with an offset of 650 gives a distance of 70 and is chosen; if no page is that
    /// close, the dots keep their current state.
    /// </summary>
    private void onDragFinished()
    {
        for (int i = 0; i < mPages.Count; i++)
        {
            GameObject page = (GameObject)mPages[i];

            float distance = page.transform.localPosition.x - mScrollViewPanel.clipOffset.x;

            if (Mathf.Abs(distance) < 200f)
            {
                updateDots(i);
                break;
            }
        }
    }

    /// <summary>
    /// Gives the dot at index page the selected sprite and every other dot the unselected one; a
    /// page outside the dot range leaves all dots unselected.
    /// </summary>
    private void updateDots(int page)
    {
        for (int i = 0; i < mDots.Count; i++)
        {
            GameObject dots = (GameObject)mDots[i];
            if (page == i)
            {
                dots.GetComponent<UISprite>().spriteName = "btn_p8_1_1";
            }
            else
            {
                dots.GetComponent<UISprite>().spriteName = "btn_p8_1_2";
            }
        }
    }

    /// <summary>
    /// Loads a new popup instance on each touch and parents it to this scene, resetting its scale
    /// because reparenting changes it.
    /// </summary>
    private void onTouchItem(int chIndex)
    {
        AudioManager.Instance.Play("e_1");
        
        GameObject prefab = Resources.Load("Prefab/PopupChInfo") as GameObject;
        GameObject item = Instantiate(prefab);
        item.transform.parent = this.transform;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        item.GetComponent<PopupChInfo>().popupAnimation(chIndex);
    }
}
