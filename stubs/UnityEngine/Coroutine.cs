// Stand-in for Unity 4's coroutines: YieldInstruction, Coroutine, WaitForSeconds (scaled time) and
// AsyncOperation. A coroutine runs to its first yield at once, then resumes after Update each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool IsWaiting() { return false; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Unity's AsyncOperation exposes isDone and progress; here the state is internal, so a
		/// script can only yield on the operation.
		/// </summary>
		internal bool mIsDone;

		internal override bool IsWaiting() { return !mIsDone; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		private static readonly List<Coroutine> sRunning = new List<Coroutine>();

		private MonoBehaviour mOwner;
		private IEnumerator mRoutine;
		private bool mIsDone;
		private object mWait;
		private float mResumeTime;
		private int mLastFrame;

		private Coroutine() {}

		internal override bool IsWaiting() { return !mIsDone; }

		internal static Coroutine Finished()
		{
			return new Coroutine { mIsDone = true };
		}

		internal static Coroutine Start(MonoBehaviour iOwner, IEnumerator iRoutine)
		{
			Coroutine lCoroutine = new Coroutine { mOwner = iOwner, mRoutine = iRoutine };
			iOwner.mCoroutines.Add(lCoroutine);
			sRunning.Add(lCoroutine);
			lCoroutine.Step();
			return lCoroutine;
		}

		internal void Stop()
		{
			if(mIsDone) { return; }
			mIsDone = true;
			mOwner.mCoroutines.Remove(this);
			sRunning.Remove(this);
		}

		private void Step()
		{
			mLastFrame = Time.frameCount;
			bool lIsNext;
			try
			{
				lIsNext = mRoutine.MoveNext();
			}
			catch(Exception lException)
			{
				Engine.ReportException(lException);
				lIsNext = false;
			}
			if(!lIsNext || mIsDone)
			{
				Stop();
				return;
			}
			mWait = mRoutine.Current;
			WaitForSeconds lSeconds = mWait as WaitForSeconds;
			if(lSeconds != null) { mResumeTime = Time.time + lSeconds.mSeconds; }
		}

		private bool IsReady()
		{
			if(mWait is WaitForSeconds) { return Time.time >= mResumeTime; }
			YieldInstruction lInstruction = mWait as YieldInstruction;
			if(lInstruction != null) { return !lInstruction.IsWaiting(); }
			return true;
		}

		/// Resumes every coroutine whose wait is over (once per frame, after Update).
		internal static void ResumeAll()
		{
			foreach(Coroutine lCoroutine in sRunning.ToArray())
			{
				if(lCoroutine.mIsDone || lCoroutine.mLastFrame == Time.frameCount) { continue; }
				if(Object.IsNull(lCoroutine.mOwner)) { lCoroutine.Stop(); continue; }
				if(lCoroutine.IsReady()) { lCoroutine.Step(); }
			}
		}
	}
}
