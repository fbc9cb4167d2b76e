/*
 * Story list popup with a detail view. Awake loads the item prefab and the story data.
 * popupAnimation shows the list, builds its items on the first opening and scrolls to the top.
 * onShowDetailView swaps the list for one story's title and text, and onCloseDetailView swaps
 * back. Closing hides the popup and may show the ad main icon.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupStory : Layer
{
    public UIScrollView mScrollView;
    public UIScrollView mScrollViewDetail;
    public GameObject mDetailView;
    public UILabel mLabelDetailTitle;
    public UILabel mLabelDetailDesc;
    public GameObject mSpriteBg;
    public GameObject mPrefabItem;

    private Boolean isLoaded;
    private ArrayList mDatas;

    void Awake()
    {
        // The prefab is loaded from Resources here, replacing any value assigned in the inspector.
        mPrefabItem = Resources.Load("Prefab/StoryItem") as GameObject;
        this.mDatas = Singleton<JsonDataManager>.Instance.getStory();
    }

    public override void onEndLayer()
    {
        onClose();
    }

    public void popupAnimation()
    {
        this.mScrollView.gameObject.SetActive(true);
        this.mDetailView.SetActive(false);
        this.gameObject.SetActive(true);
        updateItems();
    }

    public void onClose()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        this.gameObject.SetActive(false);
        // Uses the same condition as the settings popup: getViewFalse false and Day7ADLib
        // initialized.
        if (!Singleton<UserInfoManager>.Instance.getViewFalse() && Day7ADLib.Instance.isInitSuccess)
        {
            Day7ADLib.Instance.ShowADMainIcon();
        }
    }

    private void updateItems()
    {
        // Items are created only on the first opening; isLoaded stays true afterwards, so
        // reopening doesn't make duplicates.
        if (!isLoaded)
        {
            UIGrid grid = this.mScrollView.GetComponentInChildren<UIGrid>();

            for (int i = 0; i < mDatas.Count; i++)
            {
                GameObject go = GameObject.Instantiate(mPrefabItem, new Vector3(0f, 0f, 0f), Quaternion.identity);
                go.name = i.ToString();

                go.transform.parent = grid.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                // Each entry in mDatas must be a DataStory, or this cast throws.
                go.GetComponent<PrefabStoryItem>().setData((DataStory)mDatas[i]);
            }
            isLoaded = true;
            grid.Reposition();
        }
        // Runs on every opening, so the list always starts scrolled to the top.
        mScrollView.SetDragAmount(0, 0, false);
    }

    public void onCloseDetailView()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        this.mScrollView.gameObject.SetActive(true);
        this.mDetailView.SetActive(false);
    }

    private void onShowDetailView(object value)
    {
        Singleton<AudioManager>.Instance.Play("e_2");
        this.mScrollView.gameObject.SetActive(false);
        this.mDetailView.SetActive(true);
        // value must be a DataStory. Backslash-n pairs in its text become line breaks, and the
        // detail scroll resets to the top.
        this.mLabelDetailTitle.text = ((DataStory)value).title;
        this.mLabelDetailDesc.text = ((DataStory)value).desc.Replace("\\n", "\n");
        this.mScrollViewDetail.SetDragAmount(0f, 0f, false);
    }
}
