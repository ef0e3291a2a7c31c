// Stand-in for Unity 4's UnityEngine.NavMeshAgent: there is no navigation mesh, so the agent walks straight to its
// destination on the horizontal plane (keeping its height) at its speed, turning to face the way it goes.
using System;

namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour
	{
		private float mSpeed = 3.5f;
		private float mAngularSpeed = 120.0f;
		private float mRadius = 0.5f;
		private float mHeight = 2.0f;
		[NonSerialized] private Vector3 mDestination;
		[NonSerialized] private bool mHasPath;

		public float speed { get { return mSpeed; } set { mSpeed = value; } }
		public float angularSpeed { get { return mAngularSpeed; } set { mAngularSpeed = value; } }
		public float radius { get { return mRadius; } set { mRadius = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }

		public bool SetDestination(Vector3 target)
		{
			mDestination = target;
			mHasPath = true;
			return true;
		}

		/// Halts the agent until the next SetDestination.
		public void Stop()
		{
			mHasPath = false;
		}

		private Vector3 GetFlatOffset()
		{
			Vector3 lOffset = mDestination - transform.position;
			lOffset.y = 0.0f;
			return lOffset;
		}

		internal override void Tick(float iDeltaTime)
		{
			if(!mHasPath) { return; }
			Vector3 lOffset = GetFlatOffset();
			float lLeft = lOffset.magnitude;
			float lStep = mSpeed * iDeltaTime;
			if(lLeft <= lStep) { mHasPath = false; }
			if(lLeft <= 0.0f) { return; }
			Vector3 lDirection = lOffset.normalized;
			transform.position += lDirection * Mathf.Min(lStep, lLeft);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(lDirection), mAngularSpeed * iDeltaTime);
		}
	}
}
