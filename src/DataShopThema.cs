/*
 * Holds one shop thema's title, icon, currency and price.
 */
using UnityEngine;

public class DataShopThema
{
    public string title;
    public string icon;
    public int currency;
    public int price;
}
