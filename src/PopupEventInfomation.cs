/*
 * A popup layer that shows on popup and hides on close or when the layer ends.
 */
using UnityEngine;

public class PopupEventInfomation : Layer {

    public void popup()
    {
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
