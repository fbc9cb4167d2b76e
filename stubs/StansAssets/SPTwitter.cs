// Stand-in for Stan's Assets' SPTwitter (Ultimate Mobile's Twitter): Init, AuthenticateUser and
// Post all succeed and answer on the next frame with their event (TWResult.IsSucceeded true);
// IsAuthed is true once AuthenticateUser has answered; each post is logged ("SPTwitter Post: ...").
using System;
using SA.Common.Pattern;
using UnityEngine;

public class SPTwitter : Singleton<SPTwitter>
{
	public event Action<TWResult> OnTwitterInitedAction = delegate { };
	public event Action<TWResult> OnAuthCompleteAction = delegate { };
	public event Action<TWResult> OnPostingCompleteAction = delegate { };

	private bool authed;

	public bool IsAuthed
	{
		get { return authed; }
	}

	public void Init()
	{
		Debug.Log("SPTwitter Init");
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<TWResult> h in PluginAnswers.Live(OnTwitterInitedAction)) h(new TWResult(true));
		});
	}

	public void AuthenticateUser()
	{
		Debug.Log("SPTwitter AuthenticateUser");
		PluginAnswers.NextFrame(this, () =>
		{
			authed = true;
			foreach (Action<TWResult> h in PluginAnswers.Live(OnAuthCompleteAction)) h(new TWResult(true));
		});
	}

	public void Post(string status)
	{
		Post(status, null);
	}

	public void Post(string status, Texture2D texture)
	{
		Debug.Log("SPTwitter Post: " + status + (texture != null ? " [image]" : ""));
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<TWResult> h in PluginAnswers.Live(OnPostingCompleteAction)) h(new TWResult(true));
		});
	}
}
