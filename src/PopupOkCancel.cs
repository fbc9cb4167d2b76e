/*
 * Two-button confirmation popup that stores an optional action for each button on every opening
 * and runs the chosen one before hiding. The layer's end hook counts as Cancel.
 */
using UnityEngine;
using System;

public class PopupOkCancel : Layer
{

    public UILabel mLabelText;
    public UILabel LabelOK;
    public UILabel LabelCancel;

    private Action _actionOK;
    private Action _actionCancel;

    void Awake()
    {
        isStatic = true;
    }

    public override void onEndLayer()
    {
        onCancel();
    }

    /// <summary>
    /// Each call replaces both stored actions, so actions from an earlier opening never fire. A
    /// null action just closes the popup.
    /// </summary>
    public void popupAnimation(string text, Action actionOK = null, Action actionCancel = null, string okText = "확인", string cancelText = "취소")
    {
        this._actionOK = actionOK;
        this._actionCancel = actionCancel;
        this.mLabelText.text = text;
        this.LabelOK.text = okText;
        this.LabelCancel.text = cancelText;
        this.gameObject.SetActive(true);
    }



    public void onOk()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        // The action runs while the popup is still active, and the popup is hidden afterwards. An
        // action that calls popupAnimation again therefore has that popup hidden by the next line.
        if (this._actionOK != null)
        {
            this._actionOK();
        }
        this.gameObject.SetActive(false);
    }

    public void onCancel()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        if (this._actionCancel != null)
        {
            this._actionCancel();
        }
        this.gameObject.SetActive(false);
    }
}
