/*
 * Shows localized tips DOWN_MENT_0 through DOWN_MENT_8 on a label in turn, three seconds each,
 * while the object is enabled; disabling stops the loop, and re-enabling starts again at
 * DOWN_MENT_0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleDownload : MonoBehaviour {
    
    public UILabel Label_Tip;

    private void OnEnable() {
        StartCoroutine(animationStart());
    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    private IEnumerator animationStart() {
        int index = 0;
        while(true) {
            string key = string.Format("DOWN_MENT_{0}", index);
            Label_Tip.text = Localization.Get(key);
            index += 1;
            if(index >= 9) {
                index = 0;
            }
            yield return new WaitForSeconds(3);
        }
    }
}
