// Stand-in for the Day7 SDK's Day7OfferwallAds (offerwall and cross-promotion popup): the calls
// only log, and no offer is ever completed, so Event_OfferwallSuccess is never raised by the
// stand-in. TEST-ONLY hook: Day7OfferwallAds.RaiseOfferwallSuccess(point) raises it, as the SDK
// would after a completed offer; nothing in the stand-in or the game calls it.
using System;
using Day7AdPlugin;
using UnityEngine;

public class Day7OfferwallAds
{
	public static event Action<int> Event_OfferwallSuccess;

	private static readonly Day7OfferwallAds instance = new Day7OfferwallAds();

	public static Day7OfferwallAds Instance
	{
		get { return instance; }
	}

	public void ShowOfferwall2()
	{
		Debug.Log("Day7OfferwallAds ShowOfferwall2");
	}

	public void ShowPopup(string appName)
	{
		Debug.Log("Day7OfferwallAds ShowPopup " + appName);
	}

	/// <summary>Test-only: raises Event_OfferwallSuccess(point).</summary>
	public static void RaiseOfferwallSuccess(int point)
	{
		foreach (Action<int> h in PluginAnswers.Live(Event_OfferwallSuccess)) h(point);
	}
}
