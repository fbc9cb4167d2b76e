/*
 * Holds one shop pet's title, subtitle, description, icon, special flag and price.
 */
using UnityEngine;
public class DataShopPet  {

	public string title;
	public string subtitle;
	public string desc;
	public string icon;
	public bool special;
	public int currency;
	public int price;
}
