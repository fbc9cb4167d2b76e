// Stand-in for Stan's Assets' GooglePlayConnection (Google Play Games sign-in) with
// GPConnectionState, GooglePlayConnectionResult and GP_ConnectionResultCode. Connect always
// succeeds: State turns STATE_CONNECTING at once and, on the next frame, STATE_CONNECTED, then
// ActionPlayerConnected and ActionConnectionResultReceived (IsSuccess true, code SUCCESS) are
// raised. Disconnect turns it STATE_DISCONNECTED and raises ActionPlayerDisconnected. The state
// belongs to the live connection object, so a reset world starts disconnected.
using System;
using SA.Common.Pattern;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GP_ConnectionResultCode
{
	SUCCESS = 0
}

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;

	public bool IsSuccess
	{
		get { return code == GP_ConnectionResultCode.SUCCESS; }
	}
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected = delegate { };
	public static event Action ActionPlayerDisconnected = delegate { };
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	private GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState State
	{
		get
		{
			GooglePlayConnection connection = Existing;
			return connection == null ? GPConnectionState.STATE_DISCONNECTED : connection.state;
		}
	}

	public void Connect()
	{
		Debug.Log("GooglePlayConnection Connect");
		if (state == GPConnectionState.STATE_CONNECTED || state == GPConnectionState.STATE_CONNECTING)
		{
			return;
		}
		state = GPConnectionState.STATE_CONNECTING;
		PluginAnswers.NextFrame(this, () =>
		{
			state = GPConnectionState.STATE_CONNECTED;
			foreach (Action h in PluginAnswers.Live(ActionPlayerConnected)) h();
			GooglePlayConnectionResult result = new GooglePlayConnectionResult();
			result.code = GP_ConnectionResultCode.SUCCESS;
			foreach (Action<GooglePlayConnectionResult> h in PluginAnswers.Live(ActionConnectionResultReceived)) h(result);
		});
	}

	public void Disconnect()
	{
		Debug.Log("GooglePlayConnection Disconnect");
		state = GPConnectionState.STATE_DISCONNECTED;
		foreach (Action h in PluginAnswers.Live(ActionPlayerDisconnected)) h();
	}
}
