// Stand-in for Stan's Assets namespaces that the scripts name in `using` directives but take no
// type from (SA.Android.Utilities in PopupEvent, SA.Analytics.Google in CloudSaveManager). A
// namespace only exists through a type in it, so each holds one empty internal class.
namespace SA.Android.Utilities
{
	internal static class NamespaceMarker
	{
	}
}

namespace SA.Analytics.Google
{
	internal static class NamespaceMarker
	{
	}
}
