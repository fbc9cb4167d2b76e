/*
 * Holds references to the item tiles of one library page.
 */
using UnityEngine;

public class PrefabLibraryPage : MonoBehaviour
{
	public PrefabLibraryItem[] mItems;
}
