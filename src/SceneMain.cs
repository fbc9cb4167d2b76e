/*
 * Runs the title screen. Start shows a loading indicator, handles the first launch differently
 * from later launches, shows ads once the ad library is ready, and then starts a chain of network
 * checks, each of which starts the next from its callback. The button handlers play a click sound,
 * hide the main ad icon where needed, and open a popup or push the next scene.
 */
using UnityEngine;
using System.Collections;

public class SceneMain : Scene {
    public PopupSetting mPopupSetting;
	public PopupCoupon mPopupCoupon;
    public PopupStory mPopupStory;

    public UIGrid GridButtons;
    
    public GameObject BtnCoupon;
    

    // 광고 위젯 뷰
    private IEnumerator Start()
    {
        // The START_APP flag is read here and again for the front ad before being set to true
        // further down, so on a first launch there is no cloud save and no front ad, and the
        // first-launch message is shown instead.
        SceneBase.Instance.showLoading(true);
        CloudDataManager.Instance.spDataLoad.SetActive(false);

        if( Prefs.GetBool(Prefs.START_APP, false) )
        {
            CloudDataManager.Instance.TryCloudSave();
        }
        else
        {
            SceneBase.Instance.popupOk.popupAnimation("", Localization.Get("TEXT_NAME_18", true).Replace("\\n", "\n"), null);
        }        
        
        // Waits two frame ends so the scene has been drawn before the ad calls below.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (!Singleton<UserInfoManager>.Instance.getViewFalse() && Day7ADLib.Instance.isInitSuccess)
        {
            Day7ADLib.Instance.ShowADMainIcon();

            if (SceneBase.Instance.AdView && Prefs.GetBool(Prefs.START_APP, false))
                Day7ADLib.Instance.ShowADFront(Day7ADLib.AniType.scale);
        }

        // AdView is cleared once it has been used, so a front ad needs AdView to be set again
        // before the next visit to this scene.
        SceneBase.Instance.AdView = false;
        Prefs.SetBool(Prefs.START_APP, true);

        yield return new WaitForEndOfFrame();

        string Date = TimeManager.Instance.Date.ToString();       
        // Starts the check sequence PackageCheck, then BonusCheck, then CanCheck; each one is
        // started from the callback of the previous one.
        StartCoroutine(NetWork_script.Instance.PackageCheck(CallBackPackage));
        
        Day7OfferwallAds.Instance.ShowPopup("littlecannedboyglobal");
        SceneBase.Instance.TestCode(1);

        SceneBase.Instance.showLoading(false);
    }

    void ClosedAdFrontDel()
    {

    }
    /// <summary>
    /// The prologue is shown only until UserInfoManager reports it as seen; after that, Start goes
    /// straight to the Incubator scene.
    /// </summary>
    public void onStart()
    {
        AudioManager.Instance.Play("e_1");
        Day7ADLib.Instance.HideADMainIcon();

        if (UserInfoManager.Instance.getPrologue())
        {
            SceneManager.Instance.action(SceneManager.ACTION_PUSH, "Incubator", null);
        }
        else
        {
            SceneManager.Instance.action(SceneManager.ACTION_PUSH, "Prologue", null);
        }
    }

    public void onEvent()
    {
        AudioManager.Instance.Play("e_1");
        SceneBase.Instance.popupGold.popupEvent();
    }

    public void onSetting()
    {
        AudioManager.Instance.Play("e_1");
        Day7ADLib.Instance.HideADMainIcon();
        mPopupSetting.popupAnimation();
    }

    public void onCode()
    {
        AudioManager.Instance.Play("e_1");
        Day7ADLib.Instance.HideADMainIcon();
        mPopupCoupon.popupAnimation();
    }

    public void onStory()
    {
        AudioManager.Instance.Play("e_1");
        Day7ADLib.Instance.HideADMainIcon();
        mPopupStory.popupAnimation();
    }

    public void CallBackPackage(object _data)
    {
        StartCoroutine(NetWork_script.Instance.BonusCheck(CallBackBonus));
    }

    public void CallBackBonus(object _data)
    {
        StartCoroutine(NetWork_script.Instance.CanCheck(CallBackCan));
    }

    public void CallBackCan(object _data)
    {

    }
}
