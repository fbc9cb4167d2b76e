using UnityEngine;

/// <summary>
/// Single-button message popup; the callback runs after the popup hides, so it may reopen this
/// popup with new text.
/// </summary>
public class PopupOk : Layer
{

    public Notification okNotification;

    public GameObject mSpriteBg;
    public UILabel mLabelTitle;
    public UILabel mLabelText;

    void Awake()
    {
        isStatic = true;
    }

    public override void onEndLayer()
    {
        onOk();
    }

    public void onOk()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        this.gameObject.SetActive(false);
        if (this.okNotification != null)
        {
            this.okNotification();
        }
    }

    public void popupAnimation(string title, string text, Notification noti = null)
    {
        // The callback is replaced on every call; passing none clears the previous one.
        this.okNotification = noti;
        this.gameObject.SetActive(true);
        this.mLabelTitle.text = title;
        this.mLabelText.text = text;
    }

    public delegate void Notification();
}
