// Stand-in for Unity 4's UnityEngine.Time: frames of 1/60 s driven by Engine.Step, scaled by timeScale.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float sDeltaTime;
		internal static float sTime;
		internal static float sRealtime;
		internal static int sFrameCount;
		private static float sTimeScale = 1.0f;

		public static float deltaTime { get { return sDeltaTime; } }
		public static float time { get { return sTime; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value; } }
		public static float realtimeSinceStartup { get { return sRealtime; } }
		public static int frameCount { get { return sFrameCount; } }

		internal static void Advance()
		{
			sFrameCount++;
			// This advances by one fixed frame, not by the wall clock that Unity's
			// realtimeSinceStartup reads.
			sRealtime += Engine.FRAME_SECONDS;
			sDeltaTime = Engine.FRAME_SECONDS * sTimeScale;
			sTime += sDeltaTime;
		}
	}
}
