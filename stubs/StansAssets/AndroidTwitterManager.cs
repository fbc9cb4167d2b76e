// Stand-in for Stan's Assets' AndroidTwitterManager (Android Native's Twitter, used by the
// project's TwitterManager): Init(key, secret), AuthenticateUser and Post succeed and answer on
// the next frame with their event (TWResult.IsSucceeded true); each post is logged.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidTwitterManager : Singleton<AndroidTwitterManager>
{
	public event Action<TWResult> OnTwitterInitedAction = delegate { };
	public event Action<TWResult> OnAuthCompleteAction = delegate { };
	public event Action<TWResult> OnPostingCompleteAction = delegate { };

	public void Init(string consumerKey, string consumerSecret)
	{
		Debug.Log("AndroidTwitterManager Init");
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<TWResult> h in PluginAnswers.Live(OnTwitterInitedAction)) h(new TWResult(true));
		});
	}

	public void AuthenticateUser()
	{
		Debug.Log("AndroidTwitterManager AuthenticateUser");
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<TWResult> h in PluginAnswers.Live(OnAuthCompleteAction)) h(new TWResult(true));
		});
	}

	public void Post(string status, Texture2D texture)
	{
		Debug.Log("AndroidTwitterManager Post: " + status + (texture != null ? " [image]" : ""));
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<TWResult> h in PluginAnswers.Live(OnPostingCompleteAction)) h(new TWResult(true));
		});
	}
}
