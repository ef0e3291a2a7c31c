// Stand-in for Unity 4's UnityEngine.Input: the touches and keys that the host feeds through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	/// <summary>
	/// Unity's KeyCode has many more members. This stub defines only None and Escape, both with
	/// Unity's values.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public struct Touch
	{
		internal int mFingerId;
		internal Vector2 mPosition;
		internal TouchPhase mPhase;

		public int fingerId { get { return mFingerId; } }
		public Vector2 position { get { return mPosition; } }
		public TouchPhase phase { get { return mPhase; } }
	}

	public sealed class Input
	{
		internal static readonly List<Touch> sTouches = new List<Touch>();
		internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return sTouches.Count; } }
		public static Touch[] touches { get { return sTouches.ToArray(); } }

		public static Touch GetTouch(int index)
		{
			return sTouches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return sKeysDown.Contains(key);
		}
	}
}
