/*
 * Opens an in-app shop on a given index. Indices 0–2 are tabs inside the box layout, while 3 and 4
 * each show their own layout. For example, popup(1) shows the box layout and selects tab 1, and
 * popup(4) shows only the incubator layout. enableLayout resets every tab label to white, then
 * highlights one tab chosen by the sender's type.
 */
using UnityEngine;

public class PopupInapp : Layer
{
	////////////
	// TAB 번호 //
	////////////
	public const int TYPE_RUBY = 0;
	public const int TYPE_BOX = 1;
	public const int TYPE_BLESS = 2;
	public const int TYPE_ADVENTURE = 3;
	public const int TYPE_INCUBATOR = 4;

	public UI2DSprite		mSpriteAlphaBg;

	public UnityEngine.GameObject mLayoutAdventure;
	public UnityEngine.GameObject mLayoutIncubator;
	public UnityEngine.GameObject mLayoutInappBox;

	public UIToggle[]		mTabs;

    private void Awake()
    {
        isStatic = true;
    }

    public override void onEndLayer()
    {
        onClose();
    }

	public void popup(int index)
	{
		base.gameObject.SetActive(true);
		mLayoutInappBox.SetActive(index < TYPE_ADVENTURE);
		mLayoutAdventure.SetActive(index == TYPE_ADVENTURE);
		mLayoutIncubator.SetActive(index == TYPE_INCUBATOR);
		// Tabs exist only for the box layout; any index above 4 leaves all three layouts hidden.
		if(index < TYPE_ADVENTURE) mTabs[index].Set(true, true);
	}

	public void onClose()
	{
		base.gameObject.SetActive(false);
	}

	void enableLayout(object sender)
	{
		for(int i=0; i<mTabs.Length; ++i)
		{
			mTabs[i].GetComponentInChildren<UILabel>().color = new Color(1,1,1);
		}

		// Exact type comparison, so subclasses do not match; any other sender leaves all labels
		// white.
		if(sender.GetType() == typeof(LayoutInapp1))
		{
			mTabs[TYPE_RUBY].GetComponentInChildren<UILabel>().color = new Color(250 / 255.0f, 220 / 255.0f, 100 / 255.0f);
		}
		else if(sender.GetType() == typeof(LayoutInapp2))
		{
			mTabs[TYPE_BOX].GetComponentInChildren<UILabel>().color = new Color(250 / 255.0f, 220 / 255.0f, 100 / 255.0f);
		}else if(sender.GetType() == typeof(LayoutInapp3)){
			mTabs[TYPE_BLESS].GetComponentInChildren<UILabel>().color = new Color(250 / 255.0f, 220 / 255.0f, 100 / 255.0f);
		}
		
	}
}
