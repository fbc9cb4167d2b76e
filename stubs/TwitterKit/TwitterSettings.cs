// Stand-in for Twitter Kit for Unity's TwitterKit.Unity.Settings.TwitterSettings: the app's
// consumer key and secret that TwitterManager hands to AndroidTwitterManager.Init. The real ones
// live in a settings asset that is not in the repo; here they are empty.
namespace TwitterKit.Unity.Settings
{
	public static class TwitterSettings
	{
		public static string ConsumerKey
		{
			get { return string.Empty; }
		}

		public static string ConsumerSecret
		{
			get { return string.Empty; }
		}
	}
}
