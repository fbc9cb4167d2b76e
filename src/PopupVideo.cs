/*
 * Confirmation popup with an optional callback. popup stores the callback and shows the layer.
 * onOk runs the callback if one is set, then hides the popup. onCancel and the back key hide it
 * without running the callback.
 */
using UnityEngine;

public class PopupVideo : Layer
{
	public delegate void Notification();
	
	public UILabel 					mLabelGem;

	public Notification	 			okNotification;
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////
	public override void onEndLayer()
	{
		onCancel();
	}
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////

	// Use this for initialization
	void Start ()
	{
	
	}

	public void popup(Notification noti = null) {
		// Each call replaces any earlier callback, including with null.
		okNotification = noti;

		gameObject.SetActive(true);
	}

	public void onOk() {
		Singleton<AudioManager>.Instance.Play("e_1");

		if (okNotification != null) {
			okNotification();
		}

		gameObject.SetActive(false);
	}

	public void onCancel() {
		Singleton<AudioManager>.Instance.Play("e_1");
		gameObject.SetActive(false);
	}
	
}
