/*
 * Holds the time and content labels for one adventure text row.
 */
using UnityEngine;

public class PrefabAdventureTextItem : MonoBehaviour {

	public UILabel 			mLabelTime;
	public UILabel 			mLabelContent;
}
