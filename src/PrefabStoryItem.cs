/*
 * Shows one story title and, on tap, sends its DataStory to the parent PopupStory for the detail
 * view.
 */
using UnityEngine;

public class PrefabStoryItem : MonoBehaviour {
	public UILabel		mLabelTitle;
	
	private DataStory	mData;

	public void setData( DataStory data ) {
		mData = data;
		mLabelTitle.text = mData.title;
	}
	
	public void onShowDetail() {
		GetComponentInParent<PopupStory>().SendMessage( "onShowDetailView", mData );
	}
}
