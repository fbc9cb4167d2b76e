/*
 * Shows one character sprite with an optional speech text box.
 */
using UnityEngine;

public class LayoutCharecter : MonoBehaviour
{
    public UI2DSprite mSprite;

    public GameObject mTextBox;
    public UILabel mLabelText;

    public void setSprite(Sprite sprite, float scale = 1f)
    {
        // A null sprite hides the sprite object instead of clearing it.
        if (sprite == null)
        {
            mSprite.gameObject.SetActive(false);
            return;
        }

        mSprite.sprite2D = sprite;
        // The sprite is sized to its native pixels first, so the scale multiplies that size. For
        // example, 0.5 halves it.
        mSprite.MakePixelPerfect();

        mSprite.transform.localScale = new Vector3(scale, scale, 1f);

        mSprite.gameObject.SetActive(true);
    }

    public void showTextBox(string text)
    {
        mLabelText.text = text;

        mTextBox.SetActive(true);
    }

    public void hideTextBox()
    {
        mTextBox.SetActive(false);
    }

}
