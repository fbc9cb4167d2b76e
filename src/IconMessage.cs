/*
 * Fills a tip bubble according to the parent Scene's name and plays its animation while enabled.
 */
using System;
using UnityEngine;

public class IconMessage : MonoBehaviour {

    public Animation mAnimation;
    public UILabel mLabelTip;

    private void OnEnable() {
        Scene scene = GetComponentInParent<Scene>();
        if ("Town".Equals(scene.name)) {
            // Tip text stores line breaks as a literal backslash-n, which is turned into real
            // newlines here; scenes other than these three keep the old text.
            mLabelTip.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_TOWN_TOP).Replace("\\n", "\n");
        }
        else if ("Incubator".Equals(scene.name)) {
            mLabelTip.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_INCUBATOR_TOP).Replace("\\n", "\n");
        }
        else if ("Adventure".Equals(scene.name)) {
            mLabelTip.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_ADVENTURE_TOP).Replace("\\n", "\n");
        }
        mAnimation.Play();
    }

    private void OnDisable() {
        mAnimation.Stop();
    }
}
