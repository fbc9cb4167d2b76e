/*
 * Generic purchase confirmation. popupAnimation stores the caller's callback, shows the text and
 * price, and picks the currency icon. onBuy runs the callback once and clears it; onCancel and the
 * back key clear it without calling, so a callback never outlives its opening.
 */
using UnityEngine;

public class PopupItemBuy : Layer
{
	public		delegate void				Notification();
	public		Notification				buyNotification;

    public UnityEngine.GameObject	mSpriteBg;

    public UILabel		mLabelText;
    public UILabel		mLabelCost;
    public UISprite		mSpriteIcon;

    private void Awake()
    {
        isStatic = true;
    }

    public override void onEndLayer()
    {
        onCancel();
    }

    public void	popupAnimation(string text, int currency, int price, Notification buyNoti)	// delegate를 넘겨 받는다.
	{
		// 껍대기 delegate를 살아 있는 delegate로 바꿈.
		buyNotification = buyNoti;
        base.gameObject.SetActive(true);
        
        // The text is wrapped in an NGUI colour tag, [323232]…[-].
        mLabelText.text = string.Format("[323232]{0}[-]", text);
        mLabelCost.text = price.ToString();
        
        // An unknown currency value keeps whatever icon was shown before.
        switch(currency)
        {
            case Integers.CURRENCY_GOLD:     mSpriteIcon.spriteName = "iteam_p0_f_2"; break;
            case Integers.CURRENCY_GEM:     mSpriteIcon.spriteName = "iteam_p0_f_3"; break;
            case Integers.CURRENCY_TICKET:     mSpriteIcon.spriteName = "iteam_p0_f_1"; break;
            case Integers.CURRENCY_POINT:     mSpriteIcon.spriteName = "iteam_p0_f_4"; break;
        }
    }
    
    public void	onBuy()
    {
        Singleton<AudioManager>.Instance.Play("e_1");

		// 살아 있는 걸로 전달한다.
		if(buyNotification != null)
		{
			buyNotification();
			buyNotification = null;
		}
        base.gameObject.SetActive(false);
    }

    public void	onCancel()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
		buyNotification = null;
		base.gameObject.SetActive(false);
    }

}
