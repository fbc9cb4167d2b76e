/*
 * Lists characters that can be bought with points as swipeable pages of six, with a row of page
 * dots, and handles the purchase. Start builds the pages and dots once. popupAnimation refreshes
 * the point label and each page, then slides the panel in. onTouchItem checks the balance and asks
 * for confirmation, and chBuy, run on confirm, saves the character, takes the points and closes
 * the popup. While enabled, the popup listens for refresh notifications to keep the point label
 * current.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class PopupPointBuy : Layer
{
    public GameObject mSpriteBg;
    public UILabel mLabelPoint;
    public UILabel mLabelDescription;
    public UIScrollView mScrollView;
    public UIGrid mGrid;
    public UIGrid mGridDot;
    private GameObject mPrefabDot;
    private GameObject mPrefabPage;

    private UIPanel mScrollViewPanel;
    /// <summary>
    /// Only read in Start and never assigned here, so it stays 0 and the first dot starts
    /// highlighted.
    /// </summary>
    private int mPage;
    private DataChInfo mBuyChInfo;
    /// <summary>
    /// Page and dot objects are added in pairs, so index i in mPages and mDots refers to the same
    /// page.
    /// </summary>
    private ArrayList mPages = new ArrayList();
    private ArrayList mDots = new ArrayList();

    void Awake()
    {
        isStatic = true;
    }
    public override void onEndLayer()
    {
        onClose();
    }
    // Use this for initialization
    void Start()
    {
        mPrefabDot = Resources.Load("Prefab/PointDot") as GameObject;
        mPrefabPage = Resources.Load("Prefab/PointPage") as GameObject;
        // Pages are built only here, once per popup instance; later openings reuse them and only
        // call updateLayout.
        updateItems();
        updateDots(mPage);
    }
    public void onPoppupOutEnd()
    {
        this.gameObject.SetActive(false);
    }
    public void popupAnimation()
    {
        this.gameObject.SetActive(true);
        mLabelPoint.text = Singleton<UserInfoManager>.Instance.getPoint().ToString();

        // On the first activation Start has not run yet, so mPages is still empty and this loop
        // does nothing; Start builds the pages afterwards.
        for (int i = 0; i < mPages.Count; i++)
        {
            ((GameObject)mPages[i]).GetComponent<PrefabPointPage>().updateLayout();
        }


        AnimationUtil.MoveDown(mSpriteBg.gameObject, null);
    }

    private void pointRefresh()
    {
        mLabelPoint.text = Singleton<UserInfoManager>.Instance.getPoint().ToString();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // The tip text stores line breaks as a backslash followed by n, and these pairs are turned
        // into real newlines.
        mLabelDescription.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_ADOPTION).Replace("\\n", "\n");
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler while the
        // popup is enabled, however often it is reopened.
        Singleton<EventManager>.Instance.refreshNotification += pointRefresh;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Singleton<EventManager>.Instance.refreshNotification -= pointRefresh;
    }

    public void onClose()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        // The popup is deactivated only when the slide-up animation calls back onPoppupOutEnd.
        AnimationUtil.MoveUp(mSpriteBg.gameObject, onPoppupOutEnd);
    }

    private void updateItems()
    {
        List<DataChInfo> datas = Singleton<DBManager>.Instance.getChInfos(0, true);
        int count = datas.Count;
        int itemsPerPage = 6;
        // The page count rounds up: 13 characters give 13 / 6 = 2 with remainder 1, so 3 pages.
        int pages = count / itemsPerPage;
        if (count % itemsPerPage > 0)
        {
            pages++;
        }
        for (int i = 0; i < pages; i++)
        {
            GameObject prefabpage = GameObject.Instantiate(mPrefabPage, new Vector3(0, 0, 0), Quaternion.identity);
            prefabpage.name = i.ToString();
            prefabpage.transform.parent = this.mGrid.transform;
            prefabpage.transform.localScale = new Vector3(1f, 1f, 1f);
            PrefabPointPage pointPage = prefabpage.GetComponent<PrefabPointPage>();

            // value is the index of the page's first character; for the third page (i = 2) the
            // slots start at datas[12].
            int value = i * itemsPerPage;
            int j;
            // Slots beyond the character list are hidden. With six slots and 13 characters, the
            // last page shows only datas[12] in its first slot.
            for (j = 0; j < pointPage.mItems.Length; j++)
            {

                if (datas.Count > value + j)
                {
                    pointPage.mItems[j].gameObject.SetActive(true);
                    pointPage.mItems[j].setChIndex(datas[value + j]);
                }
                else
                {
                    pointPage.mItems[j].gameObject.SetActive(false);
                }
            }


            GameObject prefabdot = GameObject.Instantiate(mPrefabDot, new Vector3(0, 0, 0), Quaternion.identity);
            prefabdot.name = i.ToString();
            prefabdot.transform.parent = this.mGridDot.transform;
            prefabdot.transform.localScale = new Vector3(1f, 1f, 1f);

            this.mPages.Add(prefabpage);
            this.mDots.Add(prefabdot);
        }

        mGrid.Reposition();
        // Starts the scroll view at the first page.
        mScrollView.SetDragAmount(0, 0, false);

        mGridDot.Reposition();

        mScrollViewPanel = mScrollView.GetComponent<UIPanel>();
        // Dots are updated only when a drag comes to rest, not while it moves.
        mScrollView.onStoppedMoving += onDragFinished;
    }

    private void onDragFinished()
    {
        for (int i = 0; i < mPages.Count; i++)
        {
            GameObject go = (GameObject)mPages[i];
            // A page is current when its x position is within 200 units of the panel's clip
            // offset. The first such page wins, and if no page is that close the dots stay as they
            // were.
            float result = go.transform.localPosition.x - mScrollViewPanel.clipOffset.x;
            if (Mathf.Abs(result) < 200)
            {
                updateDots(i);
                break;
            }
        }
    }

    private void updateDots(int page)
    {
        for (int i = 0; i < mDots.Count; i++)
        {
            GameObject go = (GameObject)mDots[i];
            if (page == i)
            {
                go.GetComponent<UISprite>().spriteName = "btn_p11_2_2";
            }
            else
            {
                go.GetComponent<UISprite>().spriteName = "btn_p11_2_3";
            }
        }
    }


    private void chBuy()
    {
        // Buying a character already owned raises its level by one instead of adding a duplicate,
        // while a new one starts at level 1. Both paths mark the character new and store the class
        // from the shop data.
        DBCharecter dataChTemp = Singleton<DBManager>.Instance.selectCharecter(mBuyChInfo.chIndex);
        if (dataChTemp == null)
        {
            DBCharecter dataCh = new DBCharecter();
            dataCh.chIndex = mBuyChInfo.chIndex;
            dataCh.chClass = mBuyChInfo.chclass;
            dataCh.level = 1;
            dataCh.isNew = true;
            dataChTemp = dataCh;

            Singleton<DBManager>.Instance.insert(dataChTemp);

        }
        else
        {
            dataChTemp.level += 1;
            dataChTemp.isNew = true;
            dataChTemp.chClass = mBuyChInfo.chclass;
            Singleton<DBManager>.Instance.update(dataChTemp);
        }

        // Points are deducted after the character is saved; the affordability check already
        // happened in onTouchItem.
        Singleton<UserInfoManager>.Instance.minusPoint(mBuyChInfo.point_price);
        SceneBase.Instance.popupGetCharecter.popupAnimation(mBuyChInfo.chIndex, false);

        // The purchase counts toward the generic quest key 5001 and a class-specific key, so class
        // 2 adds to 5003.
        SceneBase.Instance.setQuestData(5001);
        SceneBase.Instance.setQuestData(5001 + mBuyChInfo.chclass);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(string.Format("포인트_{0}", mBuyChInfo.name));
        onClose();
    }

    private void onTouchItem(int chIndex)
    {
        mBuyChInfo = Singleton<DBManager>.Instance.getChInfo(chIndex);
        int nowPoint = Singleton<UserInfoManager>.Instance.getPoint();
        // An exact balance is enough: 100 points buys an item priced 100.
        if (nowPoint >= mBuyChInfo.point_price)
        {
            string str = string.Format(Localization.Get("MENT_BUY_ITEM", true), mBuyChInfo.name);
            // Nothing is bought here; chBuy runs only if the player confirms in the purchase
            // popup.
            SceneBase.Instance.popupItemBuy.popupAnimation(str, 4, mBuyChInfo.point_price, chBuy);
        }
        else
        {
            SceneBase.Instance.showToast(Localization.Get("MENT_LOW_POINT", true));
        }
    }
}
