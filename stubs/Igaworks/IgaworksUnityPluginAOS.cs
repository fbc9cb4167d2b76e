// Stand-in for IGAWorks' Adbrix analytics (IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix): each
// call is logged ("Adbrix retention: ...") and nothing is sent.
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static class Adbrix
		{
			public static void retention(string activityName)
			{
				Debug.Log("Adbrix retention: " + activityName);
			}

			public static void firstTimeExperience(string activityName)
			{
				Debug.Log("Adbrix firstTimeExperience: " + activityName);
			}

			public static void buy(string activityName)
			{
				Debug.Log("Adbrix buy: " + activityName);
			}
		}
	}
}
