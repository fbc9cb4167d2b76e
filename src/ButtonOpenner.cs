/*
 * While enabled, plays the button animation after a random pause of 5 to 9 seconds, over and over.
 */
using UnityEngine;
using System.Collections;

public class ButtonOpenner : MonoBehaviour {
	public Animation mAnimationButton;
	
	IEnumerator randomAnimation() {
		while(true) {
			yield return new WaitForSeconds(Random.Range(5, 10));
			mAnimationButton.Play();
		}
	}

	void OnEnable() {
		StartCoroutine(randomAnimation());
	}
	
	void OnDisable() {
		StopAllCoroutines();
	}
}
