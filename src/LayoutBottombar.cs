/*
 * Drives the bottom tab bar. On start it marks the tab of the current scene as "on" and the others
 * as "off". A tap saves user data and replaces the scene, unless the tapped tab's scene is already
 * the current one.
 */
using UnityEngine;

public class LayoutBottombar : MonoBehaviour {

    public UIButton[] mTabButtons;

    /// <summary>
    /// Row 0 holds the "on" sprite keys and row 1 the "off" keys, one column per tab; each key is
    /// resolved through Localization.
    /// </summary>
    string[,] strTapName = new string[2, 4] {{ "tap_p0_t_1on",    "tap_p0_t_2on" ,   "tap_p0_t_3on",   "tap_p0_t_4on" }, 
                                             { "tap_p0_t_1off",   "tap_p0_t_2off",   "tap_p0_t_3off",  "tap_p0_t_4off" } };


    void Start () {
        // Tab i matches Strings.TAB_SCENES[i] by position, so the button order must follow that
        // array.
        for (int i = 0; i < mTabButtons.Length - 1; i++)
        {
            if (Strings.TAB_SCENES[i].Equals(Singleton<SceneManager>.Instance.lastSceneName()))
            {
                mTabButtons[i].normalSprite = Localization.Get(strTapName[0, i]);
                mTabButtons[i].pressedSprite = Localization.Get(strTapName[0, i]);
            }
            else
            {
                mTabButtons[i].normalSprite = Localization.Get(strTapName[1, i]);
                // Pressed always shows the "on" sprite, whether or not the tab is current.
                mTabButtons[i].pressedSprite = Localization.Get(strTapName[0, i]);
            }
        }

    }

	public void onTab(GameObject gameObject)
	{
        Singleton<AudioManager>.Instance.Play("e_1");
		// The button GameObject's name must be its tab index as a number, such as "2".
		int idx = int.Parse(gameObject.name);

		if (!Strings.TAB_SCENES[idx].Equals(Singleton<SceneManager>.Instance.lastSceneName()))
		{
			Singleton<UserInfoManager>.Instance.Save();
			Singleton<SceneManager>.Instance.action(SceneManager.ACTION_REPLACE, Strings.TAB_SCENES[idx]);
		}
	}
}
