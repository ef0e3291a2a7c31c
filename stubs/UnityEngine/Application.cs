// Stand-in for Unity 4's UnityEngine.Application: frame rate, Quit (ends the host) and the level loads,
// which build the scene placeholder src/Assets/Scenes/<name>.prefab at the start of the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Application
	{
		/// <summary>
		/// The value is only stored; frames stay at 1/60 s here, unlike Unity.
		/// </summary>
		public static int targetFrameRate { get; set; }

		public static void Quit()
		{
			Engine.sIsQuitRequested = true;
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation lOperation = new AsyncOperation();
			Engine.sLevelLoads.Add(new KeyValuePair<string, AsyncOperation>(levelName, lOperation));
			return lOperation;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			AsyncOperation lOperation = new Engine.AdditiveLoad();
			Engine.sLevelLoads.Add(new KeyValuePair<string, AsyncOperation>(levelName, lOperation));
			return lOperation;
		}
	}
}
