/*
 * Holds one shop can entry's texts, images, price, currency, quest id and per values.
 */
using UnityEngine;

public class DataShopCan
{
	public string title;
	public string subtitle;
	public string desc;
	public string icon;
	public string title_image;
	public bool special;
	public int currency;
	public int price;
	public int quest_id;
	public float[] per;
}
