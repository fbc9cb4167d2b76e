/*
 * Settings popup for volume, push notifications, account display and links. popupAnimation loads
 * the saved volumes into the sliders and the push state into its toggle. Slider changes are saved
 * at once, with values under 0.05 snapped to 0, and the push toggle flips the notification setting
 * and redraws itself. Closing hides the popup and shows the ad main icon when allowed.
 */
using UnityEngine;

public class PopupSetting : Layer
{
    public GameObject mSpriteBg;

    public GameObject mSetting;
    public GameObject mCredit;

    public UISlider mBgmSlider;
    public UISlider mSoundSlider;

    public UISprite mBgmIcon;
    public UISprite mSoundIcon;

    public UIButton mBtnPush;
    public GameObject mSpritePushCheck;


    public UISprite sp_login;
    public UILabel Label_login;

    void Start()
    {
        sp_login.spriteName = "login_btn_1";
        // The label shows the cloud save account name read once in Start, so later openings don't
        // update it.
        Label_login.text = Singleton<CloudSaveManager>.Instance.AccountName();
    }


    public override void onEndLayer()
    {
        onClose();
    }

    public void popupAnimation()
    {
        this.gameObject.SetActive(true);
        mBgmSlider.value = Singleton<UserInfoManager>.Instance.getBgmVolume();
        mSoundSlider.value = Singleton<UserInfoManager>.Instance.getSoundVolume();
        updatePushLayout();
    }

    public void onClose()
    {
        Singleton<AudioManager>.Instance.Play("e_1");

        // The ad icon comes back only if getViewFalse is false and Day7ADLib has initialized.
        if (!Singleton<UserInfoManager>.Instance.getViewFalse() && Day7ADLib.Instance.isInitSuccess)
        {
            Day7ADLib.Instance.ShowADMainIcon();
        }
        this.gameObject.SetActive(false);
    }

    public void onCredit()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        // Only the "TW" language opens the TW guide; every other language gets the EN one.
        if (SceneBase.LANGUAGE_TYPE == "TW")
        {
            Application.OpenURL(Strings.GREATION_GUIDE_TW);
        }
        else
        {
            Application.OpenURL(Strings.GREATION_GUIDE_EN);
        }
    }

    public void onSetting()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        this.mSetting.SetActive(true);
        this.mCredit.SetActive(false);
    }

    public void OnBgmValueChange()
    {
        // Small values snap to silence with the off icon: 0.03 becomes 0, while 0.05 stays and
        // keeps the on icon.
        if (mBgmSlider.value < 0.05f)
        {
            mBgmSlider.value = 0f;
            mBgmIcon.spriteName = "progressbar_p1_3_1_off";
        }
        else
        {
            mBgmIcon.spriteName = "progressbar_p1_3_1";
        }
        Singleton<UserInfoManager>.Instance.setBgmVolume(mBgmSlider.value);

        // Music volume is applied right away; the sound slider only saves its value.
        Singleton<AudioManager>.Instance.updateMusic();
    }

    public void OnSoundValueChange()
    {
        if (mSoundSlider.value < 0.05f)
        {
            mSoundSlider.value = 0f;
            mSoundIcon.spriteName = "progressbar_p1_3_2_off";
        }
        else
        {
            mSoundIcon.spriteName = "progressbar_p1_3_2";
        }
        Singleton<UserInfoManager>.Instance.setSoundVolume(mSoundSlider.value);
    }

    private void updatePushLayout()
    {
        // The check mark and button sprite follow the notification manager's current state, not a
        // saved flag.
        if (UTNotifications.Manager.Instance.NotificationsEnabled())
        {
            this.mSpritePushCheck.SetActive(true);
           
            this.mBtnPush.normalSprite = "btn_p0_1";
        }
        else
        {
            this.mSpritePushCheck.SetActive(false);
            
            this.mBtnPush.normalSprite = "btn_p0_3";
        }
    }

    public void OnPushSetting()
    {
        bool enabled = UTNotifications.Manager.Instance.NotificationsEnabled();
        // Flips the current state, then redraws the toggle from the manager.
        UTNotifications.Manager.Instance.SetNotificationsEnabled(!enabled);
        updatePushLayout();
    }

    public void OnXXX()
    {
        Application.OpenURL("http://admin.provider.example/provision/provision.php?lang=en");
    }


    public void onClick()
    {
        // Cloud save is attempted only when logged in; otherwise the click does nothing.
        if (Singleton<CloudSaveManager>.Instance.IsLogin())
            Singleton<CloudDataManager>.Instance.TryCloudSave(true);
    }
}
