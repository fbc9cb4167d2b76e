/*
 * Quest toast that stacks with others. Static fields shared by all instances count the active
 * toasts and give each newly enabled toast a panel depth one above the previous, for example depth
 * 5 then 6. mEnable follows the latest enable or disable, and each toast destroys itself when its
 * animation ends.
 */
using UnityEngine;

public class PopupQuestToast : MonoBehaviour
{

    public UILabel mLabelText;
    public UILabel mLabelDesc;
    public UIPanel mPanel;

    public static int depthCount = 0;
    public static int lastDepth = 0;
    public static bool mEnable = false;

    void OnEnable()
    {
        mEnable = true;
        if (depthCount > 0)
        {
            this.mPanel.depth = lastDepth + 1;
        }
        lastDepth = this.mPanel.depth;
        depthCount++;
    }

    void OnDisable()
    {
        mEnable = false;
        // Destroying an active toast also runs OnDisable, so onAnimationEnd lowers the count too.
        depthCount--;
    }

    public void setDesc(string text)
    {
        mLabelDesc.text = text;
    }

    public void setText(string text)
    {
        mLabelText.text = text;
    }

    public void popupAnimation()
    {
        Singleton<AudioManager>.Instance.Play("e_15");
        this.gameObject.SetActive(true);
    }

    public void onAnimationEnd()
    {
        Destroy(this.gameObject);
    }
}
