/*
 * Holds one daily quest's title, icon, goal type and count, and reward.
 */
using UnityEngine;

public class DataDailyQuest
{
	public string title;
	public string icon;
	public int type;
	public int count;
	public int reward_currency;
	public int reward_value;
}
