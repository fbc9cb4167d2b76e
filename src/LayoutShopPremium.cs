/*
 * Shows the premium package buttons that UserInfoManager reports as enabled. It refreshes on each
 * enable and whenever EventManager raises refreshNotification. The subscription lasts only while
 * the layout is enabled. Tapping a button opens the in-app popup for that button's index.
 */
using UnityEngine;

public class LayoutShopPremium : MonoBehaviour
{
    public UIGrid mGrid;
    public UIButton[] mButtons;

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        GetComponentInParent<Scene>().SendMessage("enableLayout", this);

        Singleton<EventManager>.Instance.refreshNotification += updateLayout;

        updateLayout();
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.refreshNotification -= updateLayout;
    }


    private void updateLayout()
    {
        string filename = Strings.getAssetBundleFile(ATLAS.SPECITEMS_13);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);

        for (int i = 0; i < mButtons.Length; i++)
        {
            // Button i's visibility and sprite both come from its index. Button 0 uses "list_1".
            bool active = Singleton<UserInfoManager>.Instance.getInappPackageEnable(i);
            mButtons[i].gameObject.SetActive(active);

            mButtons[i].normalSprite2D = assetBundle.LoadAsset("list_" + (i + 1), typeof(Sprite)) as Sprite;
        }

        // Repositioning runs after the visibility changes, so the grid reflects which buttons are
        // shown.
        mGrid.Reposition();
    }

    public void onBuy(GameObject sender)
    {
        // The button's GameObject name must be its package index as a number.
        int index = int.Parse(sender.name);

        SceneBase.Instance.popupInapp.popup(index);
    }
}
