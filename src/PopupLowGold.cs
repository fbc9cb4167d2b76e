/*
 * Popup for low gold that offers three ways on: the Adventure scene, the offerwall or the gold
 * shop. popup plays its sound, restarts the background fade and shows the popup. Each action
 * button plays a click, runs its action, then closes through onOk, which plays the click sound a
 * second time.
 */
using UnityEngine;

public class PopupLowGold : Layer

{
    public UI2DSprite		mSpriteAlphaBg;
    
    private void Awake()
    {
        isStatic = true;
    }
    
    public override void onEndLayer()
    {
        onOk();
    }
    
    public void	popup()
    {
        Singleton<AudioManager>.Instance.Play("e_15");
        
        // The fade is reset first so every opening fades in from the start.
        TweenAlpha ta = mSpriteAlphaBg.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.PlayForward();
        
        base.gameObject.SetActive(true);
    }
    
    public void onOk()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        
        base.gameObject.SetActive(false);
    }
    
    public void onAdventure()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        Singleton<SceneManager>.Instance.action(SceneManager.ACTION_REPLACE, "Adventure", null);
        
        onOk();
    }
    
    public void onOfferWall()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        Day7OfferwallAds.Instance.ShowOfferwall2();
        
        onOk();
    }
    
    public void onGold()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        SceneBase.Instance.popupGold.popupGold();
        
        onOk();
    }
}
