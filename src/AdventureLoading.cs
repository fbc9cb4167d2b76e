/*
 * Each enable shows a random indicator, indicator_1 through indicator_4, because integer
 * Random.Range excludes its upper bound of 5.
 */
using System;
using UnityEngine;

public class AdventureLoading : MonoBehaviour {
    
    public UISprite mSpriteIcon;

    private void OnEnable() {
        mSpriteIcon.spriteName = "indicator_" + UnityEngine.Random.Range(1, 5);
    }
}
