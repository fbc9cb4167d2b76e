/*
 * Refreshes the tint of each active item tile on a page through its updateLayout; inactive tiles
 * are skipped.
 */
using UnityEngine;

public class PrefabPointPage : MonoBehaviour
{
	public PrefabPointItem[] mItems;

	public void updateLayout()
	{
		for (int i = 0; i < this.mItems.Length; i++)
		{
			if (this.mItems[i].gameObject.activeSelf)
			{
				this.mItems[i].updateLayout();
			}
		}
	}
}
