/*
 * Hosts four gift box tabs, one per product code. Each time it is enabled, it waits a frame and
 * then selects the first tab whose product is not yet bought. Each tab's item layout sends
 * enableLayout here when it activates, and this layout highlights that tab's label.
 */
using UnityEngine;
using System.Collections;

public class LayoutInapp2 : MonoBehaviour
{
    public UIToggle [] mTabs;

    /// <summary>
    /// The order must match mTabs, because selectTab uses the same index for both.
    /// </summary>
    string[] CODES = new string[] { "giftbox_lv1_5500", "giftbox_lv2_11000", "giftbox_lv3_33000", "giftbox_lv4_110000" };
    // Use this for initialization
    void Start () {
	
	}

    void OnEnable()
    {
        GetComponentInParent<PopupInapp>().SendMessage("enableLayout", this);
        
        // Selection runs as a coroutine so that the tabs have finished enabling first.
        StartCoroutine(selectTab());
    }

    IEnumerator selectTab()
    {
        yield return new WaitForEndOfFrame();
        // Index 0 is kept when every product is bought, so the first tab is shown then.
        int index = 0;

        for (int i = 0; i < CODES.Length; i++)
        {
            if (!Singleton<UserInfoManager>.Instance.getInappBuy(CODES[i]))
            {
                index = i;
                break;
            }
        }

        // The second argument forces the toggle's change notification to fire.
        mTabs[index].Set(true, true);
    }

    void OnDisable()
    {

    }

    private void updateLayout()
    {
    }

    private void enableLayout(object sender)
    {
        // All labels are reset to white first, so only the sender's tab stays black.
        for (int i = 0; i < mTabs.Length; i++)
        {
            mTabs[i].GetComponentInChildren<UILabel>().color = Color.white;
        }

        if (sender.GetType() == typeof(LayoutInapp2Item1))
        {
            mTabs[0].GetComponentInChildren<UILabel>().color = Color.black;
        }
        else if (sender.GetType() == typeof(LayoutInapp2Item2))
        {
            mTabs[1].GetComponentInChildren<UILabel>().color = Color.black;
        }
        else if (sender.GetType() == typeof(LayoutInapp2Item3))
        {
            mTabs[2].GetComponentInChildren<UILabel>().color = Color.black;
        }
        else if (sender.GetType() == typeof(LayoutInapp2Item4))
        {
            mTabs[3].GetComponentInChildren<UILabel>().color = Color.black;
        }
    }
}
