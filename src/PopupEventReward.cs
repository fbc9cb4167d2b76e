/*
 * Fills each reward row from the event reward data and shows the current event point total. Rows
 * whose skin is bought are marked as got. Closing, or the layer ending, hides the popup.
 */
using UnityEngine;
using System.Collections;
public class PopupEventReward : Layer {
    public EventRewardItem[] Items;
    public UILabel LabelPoint;
    public void popup()
    {
        LabelPoint.text = Singleton<UserInfoManager>.Instance.getEventPoint(Integers.EVENT_GROUP_ID).ToString();
        ArrayList datas = Singleton<JsonDataManager>.Instance.getEventReward();

        // Row i reads data entry i. The data must hold at least as many entries as Items.
        for (int i = 0; i < Items.Length; i++)
        {
            DataEventReward info = (DataEventReward)datas[i];
            Items[i].LabelTitle.text = info.title;
            Items[i].LabelDesc.text = info.desc;
            Items[i].LabelPoint.text = info.need_point.ToString();
            Items[i].SpriteIcon.spriteName = info.icon;

            // The got marker is only switched on here and is never switched off, so it stays on
            // across later popups.
            if (Singleton<UserInfoManager>.Instance.getBuySkin(info.ch_index, info.skin_index))
            {
                Items[i].ObjectGet.SetActive(true);
            }
        }

        gameObject.SetActive(true);
    }

    public void onClose() 
    {
        gameObject.SetActive(false);    
    }

    public override void onEndLayer()
    {
        onClose();
    }
}
