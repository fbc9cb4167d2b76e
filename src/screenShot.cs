/*
 * Renders this object's own camera into an offscreen texture sized by its BoxCollider, encodes it
 * as PNG and writes it under Application.persistentDataPath. LateUpdate does this when
 * TakeHiResShot has been called or K is pressed, then clears the flag. takeScreenShot does it
 * immediately and also returns the image as a Sprite. Each capture enables the camera and disables
 * it again afterward.
 */
using UnityEngine;
using System;using System.IO;

public class screenShot : MonoBehaviour {
	public Camera MainCamera;
    private bool takeHiResShot = false;
	private static string fName;

    /// <summary>
    /// A 600 by 800 shot is named screen_600x800_ plus a year-month-day_hour-minute-second stamp;
    /// two shots of the same size within one second share a name, and the later write replaces the
    /// file.
    /// </summary>
    public static string ScreenShotName(int width, int height) {
        return string.Format("{0}/screen_{1}x{2}_{3}.png",
                             Application.persistentDataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }
    
    public void TakeHiResShot() {
        takeHiResShot = true;
    }

	/// <summary>
	/// These defaults are overwritten from the collider before every capture.
	/// </summary>
	int resWidth = 2550; 
	int resHeight = 3300;
    void LateUpdate() {
        takeHiResShot |= Input.GetKeyDown("k");
        if (takeHiResShot) {
			BoxCollider b = gameObject.GetComponent<BoxCollider>();
			resWidth = (int)b.size.x;
			resHeight = (int)b.size.y;

			GetComponent<Camera>().enabled = true;
			RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
			gameObject.GetComponent<Camera>().targetTexture = rt;
			Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
			gameObject.GetComponent<Camera>().Render();
			RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
			gameObject.GetComponent<Camera>().targetTexture = null;
			RenderTexture.active = null;
			Destroy(rt);
			byte[] bytes = screenShot.EncodeToPNG();
			string filename = ScreenShotName(resWidth, resHeight);
			System.IO.File.WriteAllBytes(filename, bytes);
			Destroy(screenShot);
			Debug.Log(string.Format("Took screenshot to: {0}", filename));
			takeHiResShot = false;
			GetComponent<Camera>().enabled = false;
        }
    }

	public Sprite takeScreenShot() {
		BoxCollider b = gameObject.GetComponent<BoxCollider>();
		resWidth = (int)b.size.x;
		resHeight = (int)b.size.y;
		
		GetComponent<Camera>().enabled = true;
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		gameObject.GetComponent<Camera>().targetTexture = rt;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		gameObject.GetComponent<Camera>().Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		gameObject.GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		byte[] bytes = screenShot.EncodeToPNG();
		string filename = ScreenShotName(resWidth, resHeight);
		System.IO.File.WriteAllBytes(filename, bytes);
		Debug.Log(string.Format("Took screenshot to: {0}", filename));
		GetComponent<Camera>().enabled = false;
		// The texture is kept rather than destroyed because the returned Sprite draws from it; the
		// pivot is its center.
		return Sprite.Create(screenShot, new Rect(0,0,resWidth,resHeight), new Vector2(0.5f,0.5f));
	}
}
