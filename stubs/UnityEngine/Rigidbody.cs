// Stand-in for Unity 4's UnityEngine.Rigidbody: velocity and gravity move the object (Physics.Simulate);
// rotation is not simulated, and a ground plane at world y = 0 stands in for the missing terrain.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[NonSerialized] private Vector3 mVelocity = Vector3.zero;
		[NonSerialized] private Vector3 mAngularVelocity = Vector3.zero;
		private bool mIsKinematic;
		private bool mUseGravity = true;

		public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; } }
		public Vector3 angularVelocity { get { return mAngularVelocity; } set { mAngularVelocity = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public bool isKinematic { get { return mIsKinematic; } set { mIsKinematic = value; } }

		/// One step of a body that is not kinematic: gravity, then velocity; it stops on the ground.
		internal void Move(float iDeltaTime)
		{
			if(mUseGravity) { mVelocity += Physics.gravity * iDeltaTime; }
			// Only the y = 0 plane stops the body here; Unity also stops it at other colliders.
			Vector3 lPosition = transform.position + mVelocity * iDeltaTime;
			if(lPosition.y < 0.0f)
			{
				lPosition.y = 0.0f;
				if(mVelocity.y < 0.0f) { mVelocity.y = 0.0f; }
			}
			transform.position = lPosition;
		}
	}
}
