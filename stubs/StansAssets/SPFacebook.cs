// Stand-in for Stan's Assets' SPFacebook with FB_Result and FB_PostResult: Login and FeedShare
// succeed and answer on the next frame with their static event (IsSucceeded true); IsLoggedIn is
// true once Login has answered; each share is logged ("SPFacebook FeedShare: ...").
// OnInitCompleteAction is never raised: the scripts never call Init.
using System;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class SPFacebook : Singleton<SPFacebook>
{
	public static event Action OnInitCompleteAction = delegate { };
	public static event Action<FB_Result> OnAuthCompleteAction = delegate { };
	public static event Action<FB_PostResult> OnPostingCompleteAction = delegate { };

	private bool loggedIn;

	public bool IsLoggedIn
	{
		get { return loggedIn; }
	}

	public void Login()
	{
		Debug.Log("SPFacebook Login");
		PluginAnswers.NextFrame(this, () =>
		{
			loggedIn = true;
			foreach (Action<FB_Result> h in PluginAnswers.Live(OnAuthCompleteAction)) h(new FB_Result(true));
		});
	}

	public void FeedShare(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string actionName, string actionLink, string reference)
	{
		Debug.Log("SPFacebook FeedShare: " + link + " | " + linkName + " | " + linkCaption + " | " + linkDescription);
		PluginAnswers.NextFrame(this, () =>
		{
			foreach (Action<FB_PostResult> h in PluginAnswers.Live(OnPostingCompleteAction)) h(new FB_PostResult(true));
		});
	}
}

public class FB_Result : Result
{
	public FB_Result(bool succeeded) : base(succeeded)
	{
	}
}

public class FB_PostResult : FB_Result
{
	public FB_PostResult(bool succeeded) : base(succeeded)
	{
	}
}
