/*
 * While enabled, plays the jumping_button clip at half speed after each random 8 to 14 second
 * pause.
 */
using UnityEngine;
using System.Collections;

public class JumpingButton : MonoBehaviour {
	public Animation mAnimation;

	IEnumerator randomAnimation() {
		mAnimation["jumping_button"].speed = 0.5f;		
		while(true) {
			yield return new WaitForSeconds(Random.Range(8, 15));
			mAnimation.Play();
		}
	}

	void OnEnable() {
		StartCoroutine(randomAnimation());
	}
	
	void OnDisable() {
		StopAllCoroutines();
	}
}
