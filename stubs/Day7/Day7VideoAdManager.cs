// Stand-in for the Day7 SDK's Day7VideoAdManager (rewarded video; the scripts reach it through
// their own Singleton<Day7VideoAdManager>): ShowVideoAd logs and, on the next frame, reports the
// video watched to the end with Day7VideoAdFinished.
using System;
using Day7AdPlugin;
using UnityEngine;

public class Day7VideoAdManager : MonoBehaviour
{
	public event Action Day7VideoAdFinished;

	public void ShowVideoAd()
	{
		Debug.Log("Day7VideoAdManager ShowVideoAd");
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action h in PluginAnswers.Live(Day7VideoAdFinished)) h();
		});
	}
}
