/*
 * Review request popup that scales in with PopupIn. OK saves that the user chose to review and
 * opens the app's store page, while Cancel and the layer's end hook only close the popup. Either
 * way the popup is deactivated when PopupOut calls back.
 */
using UnityEngine;

public class PopupReview : Layer
{
    public GameObject mSpriteBg;

    public override void onEndLayer()
    {
        onCancel();
    }

    public void onPoppupOutEnd()
    {
        this.gameObject.SetActive(false);
    }

    public void popupAnimation()
    {
        this.gameObject.SetActive(true);
        AnimationUtil.PopupIn(mSpriteBg.gameObject, null);
    }

    public void onOk()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        Singleton<UserInfoManager>.Instance.setReview(true);
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.app");
        AnimationUtil.PopupOut(mSpriteBg.gameObject, onPoppupOutEnd);
    }

    public void onCancel()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        AnimationUtil.PopupOut(mSpriteBg.gameObject, onPoppupOutEnd);
    }
}
