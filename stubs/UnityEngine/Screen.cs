// Stand-in for Unity 4's UnityEngine.Screen: the phone's screen, 800x480.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}
}
