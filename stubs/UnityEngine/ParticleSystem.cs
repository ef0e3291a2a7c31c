// Stand-in for Unity 4's UnityEngine.ParticleSystem: no particles are drawn; a system plays for its duration
// and counts one particle while it plays.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private float mDuration = 1.0f;
		[NonSerialized] private bool mIsPlaying;
		[NonSerialized] private float mTime;

		/// Seconds that one play lasts (prefab files set it).
		public float duration { get { return mDuration; } private set { mDuration = value; } }
		public bool isPlaying { get { return mIsPlaying; } }
		public int particleCount { get { return mIsPlaying ? 1 : 0; } }

		public void Play()
		{
			mIsPlaying = true;
			mTime = 0.0f;
		}

		internal override void EngineAwake()
		{
			Play();
		}

		internal override void Tick(float iDeltaTime)
		{
			if(!mIsPlaying) { return; }
			mTime += iDeltaTime;
			if(mTime >= mDuration) { mIsPlaying = false; }
		}
	}
}
