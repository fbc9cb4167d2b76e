/*
 * Holds one quest's messages, title, goal type and count, and reward.
 */
using UnityEngine;

public class DataQuest
{
	public string[] messages;

	public string title;
	public int type;
	public int count;
	public int reward_currency;
	public int reward_value;
}
