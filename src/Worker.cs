/*
 * Animates a sprite by replacing the last character of its name with 1, 2 and 3 in turn, at a
 * random 0.3 to 0.6 second interval fixed per object; for example, worker_2 cycles through
 * worker_1, worker_2 and worker_3.
 */
using UnityEngine;
using System.Collections;

public class Worker : MonoBehaviour {
	private UISprite mSprite;
	private string mFileName;
	private float mInterval;
	private int mIndex = 1;
	private int MAX = 3;

	void OnEnable () {
		if (mSprite == null) {
			mSprite = GetComponent<UISprite>();
			mInterval = Random.Range(0.3f, 0.6f);
			mFileName = mSprite.spriteName.Substring(0, mSprite.spriteName.Length-1);
		}
		StartCoroutine(animationWorker());
	}
	
	void OnDisable () {
		StopAllCoroutines();
	}

	private IEnumerator animationWorker() {
		while(true) {
			mSprite.spriteName = mFileName + mIndex;
			mIndex += 1;
			if (mIndex > MAX) {
				mIndex = 1;
			}
			yield return new WaitForSeconds(mInterval);
		}
	}
}
