/// <summary>
/// One event from the event server, with the rewards it grants. Confirming it on the server
/// (excuteConfEvtOne) keeps the server from sending it to the same user again.
/// </summary>
public class DataServerEvent
{
	public string evtId;
	public string evtName;
	public string appId;
	public Reward[] compList;

	/// <summary>
	/// compIdx picks the currency, compCnt the amount; compDesc is the text shown with it.
	/// </summary>
	public class Reward
	{
		public int compIdx;
		public int compCnt;
		public string compDesc;
	}
}
