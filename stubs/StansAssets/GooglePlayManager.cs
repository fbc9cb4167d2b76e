// Stand-in for Stan's Assets' GooglePlayManager: only currentAccount, a plain account name.
using SA.Common.Pattern;

public class GooglePlayManager : Singleton<GooglePlayManager>
{
	public string currentAccount
	{
		get { return "player"; }
	}
}
