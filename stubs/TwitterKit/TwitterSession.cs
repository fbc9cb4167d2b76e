// Stand-in for Twitter Kit for Unity's TwitterKit.Unity.TwitterSession: only the type of an
// unused field in TwitterManager.
namespace TwitterKit.Unity
{
	public class TwitterSession
	{
	}
}
