/*
 * Holds one shop item's type, bonus, value, price, texts and in-app id.
 */
using UnityEngine;

public class DataShopItem
{
	public int type;
	public int bonus_percent;
	public int value;
	public float price;

	public string title;
	public string sub_title;
	public string icon;
	public string inapp_id;

}
