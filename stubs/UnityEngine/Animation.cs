// Stand-in for Unity 4's legacy animation: Animation, AnimationState, AnimationClip, Motion, TrackedReference and WrapMode.
// Nothing moves: the clips that the prefab names play for their length, and any other name is a blank clip of length 0.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public class Motion : Object {}

	public sealed class AnimationClip : Motion
	{
		internal float mLength;
		private WrapMode mWrapMode;

		public float length { get { return mLength; } }
		public WrapMode wrapMode { get { return mWrapMode; } set { mWrapMode = value; } }
	}

	public class TrackedReference
	{
		internal TrackedReference() {}

		/// Whatever holds the reference is gone: it compares equal to null, as in Unity.
		internal virtual bool IsGone() { return false; }

		private static bool IsNull(TrackedReference iReference)
		{
			return ReferenceEquals(iReference, null) || iReference.IsGone();
		}

		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			bool lXNull = IsNull(x);
			bool lYNull = IsNull(y);
			if(lXNull || lYNull) { return lXNull && lYNull; }
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y)
		{
			return !(x == y);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		private readonly Animation mAnimation;
		private readonly string mName;
		private readonly float mLength;
		private float mTime;
		private float mSpeed = 1.0f;
		private WrapMode mWrapMode;
		private bool mEnabled;

		internal AnimationState(Animation iAnimation, string iName, float iLength, WrapMode iWrapMode)
		{
			mAnimation = iAnimation;
			mName = iName;
			mLength = iLength;
			mWrapMode = iWrapMode;
		}

		internal override bool IsGone() { return Object.IsNull(mAnimation); }

		public string name { get { return mName; } }
		public float length { get { return mLength; } }
		public float time { get { return mTime; } set { mTime = value; } }
		public float speed { get { return mSpeed; } set { mSpeed = value; } }
		public WrapMode wrapMode { get { return mWrapMode; } set { mWrapMode = value; } }
		/// Whether the state plays.
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		/// Starts a stopped state from its start (its end when it plays backwards); a playing one goes on.
		internal void Play()
		{
			if(mEnabled) { return; }
			mEnabled = true;
			mTime = mSpeed < 0.0f ? mLength : 0.0f;
		}

		internal void Stop()
		{
			mEnabled = false;
			mTime = 0.0f;
		}

		internal void Advance(float iDeltaTime)
		{
			if(!mEnabled) { return; }
			mTime += iDeltaTime * mSpeed;
			switch(mWrapMode)
			{
			case WrapMode.Loop:
			case WrapMode.PingPong:
				mTime = mLength > 0.0f ? Mathf.Repeat(mTime, mLength) : 0.0f;
				break;
			case WrapMode.ClampForever:
				mTime = Mathf.Clamp(mTime, 0.0f, mLength);
				break;
			default:
				if(mSpeed >= 0.0f ? mTime >= mLength : mTime <= 0.0f) { Stop(); }
				break;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private AnimationClip mClip;
		internal AnimationClip[] mClips = new AnimationClip[0];
		private bool mPlayAutomatically = true;
		[NonSerialized] private readonly List<AnimationState> mStates = new List<AnimationState>();

		public AnimationClip clip
		{
			get { return mClip; }
			set
			{
				mClip = value;
				if(value != null && Array.IndexOf(mClips, value) < 0) { mClips = new List<AnimationClip>(mClips) { value }.ToArray(); }
			}
		}

		public bool playAutomatically { get { return mPlayAutomatically; } set { mPlayAutomatically = value; } }

		/// The clips as prefab files set them: "Name:length" or "Name:length:WrapMode" (Once unless given), joined by '|';
		/// the first is the default clip.
		public string clips
		{
			get
			{
				return string.Join("|", Array.ConvertAll(mClips, c => c.name + ":" + c.length.ToString(CultureInfo.InvariantCulture) + ":" + c.wrapMode));
			}
			set
			{
				string[] lParts = string.IsNullOrEmpty(value) ? new string[0] : value.Split('|');
				mClips = new AnimationClip[lParts.Length];
				for(int i = 0; i < lParts.Length; i++)
				{
					string[] lFields = lParts[i].Split(':');
					mClips[i] = new AnimationClip { mLength = float.Parse(lFields[1], CultureInfo.InvariantCulture) };
					mClips[i].name = lFields[0];
					mClips[i].wrapMode = lFields.Length > 2 ? (WrapMode)Enum.Parse(typeof(WrapMode), lFields[2], true) : WrapMode.Once;
				}
				mClip = mClips.Length > 0 ? mClips[0] : null;
				mStates.Clear();
			}
		}

		/// The state of that name; a name that no clip has gets a blank state of length 0.
		public AnimationState this[string name] { get { return GetState(name); } }

		private AnimationState GetState(string iName)
		{
			foreach(AnimationState lState in mStates)
			{
				if(lState.name == iName) { return lState; }
			}
			AnimationClip lClip = Array.Find(mClips, c => c.name == iName);
			AnimationState lNew = lClip != null ? new AnimationState(this, iName, lClip.length, lClip.wrapMode) : new AnimationState(this, iName, 0.0f, WrapMode.Once);
			mStates.Add(lNew);
			return lNew;
		}

		public bool isPlaying { get { return mStates.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			return mStates.Exists(s => s.enabled && s.name == name);
		}

		public bool Play()
		{
			return mClip != null && Play(mClip.name);
		}

		/// Plays that state and stops the others.
		public bool Play(string animation)
		{
			AnimationState lState = GetState(animation);
			foreach(AnimationState lOther in mStates)
			{
				if(lOther != lState && lOther.enabled) { lOther.Stop(); }
			}
			lState.Play();
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach(AnimationState lState in mStates) { lState.Stop(); }
		}

		public void Sample() {}

		public int GetClipCount()
		{
			return mClips.Length;
		}

		public IEnumerator GetEnumerator()
		{
			foreach(AnimationClip lClip in mClips) { GetState(lClip.name); }
			return mStates.ToArray().GetEnumerator();
		}

		internal override void EngineAwake()
		{
			if(mPlayAutomatically) { Play(); }
		}

		internal override void Tick(float iDeltaTime)
		{
			foreach(AnimationState lState in mStates.ToArray()) { lState.Advance(iDeltaTime); }
		}

		/// A copy made by Instantiate gets states of its own, made afresh from its clips.
		internal override void CopyFrom(Component iSource, Dictionary<Object, Object> iMap)
		{
			base.CopyFrom(iSource, iMap);
			mStates.Clear();
		}
	}
}
