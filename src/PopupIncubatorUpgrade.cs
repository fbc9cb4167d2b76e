/*
 * Shows the incubator upgrade items with a tip. Start calls updateLayout once per item with its
 * position, and only once. OnEnable reloads the tip on every opening, turning literal "\n"
 * sequences from the data into line breaks.
 */
using UnityEngine;

public class PopupIncubatorUpgrade : Layer
{
    public UnityEngine.GameObject	mSpriteBg;

    public UILabel mLabelTip;

    public IncubatorUpgradeItem[] mUpgradeItems;


    public override void onEndLayer()
    {
        onClose();
    }

    void Start()
    {
        updateItems();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        mLabelTip.text = Singleton<JsonDataManager>.Instance.getTip(PopupTooltip.Type.INCUBATOR_LEVEL_UP).Replace("\\n", "\n");
    }

    void updateItems()
    {
        for(int i=0; i<mUpgradeItems.Length; ++i)
        {
            mUpgradeItems[i].updateLayout(i);
        }
    }

    public void popupAnimation()
    {
        base.gameObject.SetActive(true);
    }

    public void onClose()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        base.gameObject.SetActive(false);
    }
}
