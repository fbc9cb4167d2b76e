/*
 * Works as a hub for parameterless notifications. Code interested in a change subscribes to the
 * matching event, and code that makes the change calls the paired method to raise it, so senders
 * and listeners never reference each other.
 */
using UnityEngine;

public class EventManager : Singleton<EventManager>
{
	public event Notification refreshNotification;
	public event Notification dbUpdateNotification;
	public event Notification questNotification;
	public event Notification dailyQuestNotification;
	public event Notification buyGemPartyNotification;
	public event Notification buyIncubatorNotification;
	public event Notification buyAdventureNotification;
	public event Notification TownOpenNotification;
	public event Notification InAppBuyNotification;//구매
	/// <summary>
	/// Every event here shares this signature with no arguments, so listeners must re-read any
	/// state they need.
	/// </summary>
	public delegate void Notification();

	public void refresh()
	{
		// The null check is needed because raising an event with no subscribers throws
		// NullReferenceException. Each method below follows the same pattern.
		if (refreshNotification != null)
		{
			refreshNotification();
		} // if
	}

	public void dbUpdateRefresh()
	{
		if (dbUpdateNotification != null)
		{
			dbUpdateNotification();
		} // if
	}
	public void questRefresh()
	{
		if (questNotification != null)
		{
			questNotification();
		} // if
	}
	public void dailyQuestRefresh()
	{
		if (dailyQuestNotification != null)
		{
			dailyQuestNotification();
		} // if
	}

	public void buyGemPartyRefresh()
	{
		if (buyGemPartyNotification != null)
		{
			buyGemPartyNotification();
		} // if
	}
	public void buyIncubatorRefresh()
	{
		if (buyIncubatorNotification != null)
		{
			buyIncubatorNotification();
		} // if
	}

	public void buyAdventureRefresh()
	{
		if (buyAdventureNotification != null)
		{
			buyAdventureNotification();
		} // if
	}

	public void TownOpenRefresh()
	{
		if( TownOpenNotification != null )
		{
			TownOpenNotification();
		}// if
	}

	public void InAppBuyRefresh()
	{
		if (InAppBuyNotification != null)
		{
			InAppBuyNotification();
		} // if
	}	
}
