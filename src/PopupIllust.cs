/*
 * Shows an illustration and steps through talk lines for one character index. show loads the
 * lines, restarts the fade-in and shows the first line. onNext shows the next line, and once none
 * are left it hides the text box and shows the buttons.
 */
using UnityEngine;
using System.Collections;

public class PopupIllust : Layer
{
    public UI2DSprite		mSpriteIllust;
    public UnityEngine.GameObject		mButtons;
    public UnityEngine.GameObject		mTextBox;
    public UILabel		mLabelName;
    public UILabel		mLabelText;

    public UIButton		mBtnNext;

    private System.Collections.ArrayList	mMents;
    /// <summary>
    /// Always the index of the next line to show, because updateText advances it after each
    /// display.
    /// </summary>
    private int			mMentIndex;

    private void Awake()
    {
        isStatic = true;
    }

    public override void onEndLayer()
    {
        onClose();
    }

    public void	onPoppupOutEnd()
	{
		base.gameObject.SetActive(false);
	}

    public void show(Sprite image, int chIndex)
    {
        mSpriteIllust.sprite2D = image;

        mMents = Singleton<JsonDataManager>.Instance.getIllustMents(chIndex);
        mMentIndex = 0;

        mButtons.SetActive(false);
        mTextBox.SetActive(true);

        // The fade tween is restarted on every show, so each opening fades in again.
        TweenAlphaEx tw = base.GetComponent<TweenAlphaEx>();
        tw.ResetToBeginning();
        tw.PlayForward();

        updateText();

        base.gameObject.SetActive(true);
        // Re-enables the next button that was disabled when the previous showing ran out of lines.
        mBtnNext.enabled = true;
    }

    public void	onClose()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
        base.gameObject.SetActive(false);
	}

    void updateText()
    {
        // show needs at least one line: with an empty list this ArrayList index throws
        // ArgumentOutOfRangeException.
        TalkData data = (TalkData)mMents[mMentIndex];
        mLabelName.text = data.name;
        mLabelText.text = data.message;

        ++mMentIndex;
    }

    public void onNext()
    {
        Singleton<AudioManager>.Instance.Play("e_1");

        if(mMents.Count > mMentIndex)
        {
            updateText();
        }
        else
        {
            mButtons.SetActive(true);
            mTextBox.SetActive(false);
            mBtnNext.enabled = false;
        }
    }
}
