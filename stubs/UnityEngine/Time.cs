// Stand-in for UnityEngine.Time: game time that advances Player.FrameStep seconds a frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double sTime;
		static int sFrameCount;

		public static float time { get { return (float)sTime; } }

		public static float deltaTime { get { return Player.FrameStep; } }

		internal static int frameCount { get { return sFrameCount; } }

		internal static void Reset() { sTime = 0; sFrameCount = 0; }

		internal static void BeginFrame()
		{
			if (sFrameCount > 0) sTime += Player.FrameStep;
			sFrameCount++;
		}
	}
}
