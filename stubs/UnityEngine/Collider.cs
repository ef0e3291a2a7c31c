// Stand-in for Unity 4's colliders: Collider, BoxCollider, SphereCollider and CapsuleCollider. Shapes are in the
// object's local space, scaled by its lossyScale and turned by its world rotation; Physics tests them.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		private static int sNextID;

		[NonSerialized] internal readonly int mID = ++sNextID;
		private bool mEnabled = true;
		private bool mIsTrigger;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isTrigger { get { return mIsTrigger; } set { mIsTrigger = value; } }

		/// The rigidbody on this object or on its nearest ancestor that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform lTransform = transform; !ReferenceEquals(lTransform, null); lTransform = lTransform.mParent)
				{
					Rigidbody lBody = lTransform.mGameObject.GetComponent<Rigidbody>();
					if(lBody != null) { return lBody; }
				}
				return null;
			}
		}

		/// The collider in world space now (none for a plain Collider).
		internal virtual Shape GetShape() { return null; }
	}

	public class BoxCollider : Collider
	{
		private Vector3 mCenter = Vector3.zero;
		private Vector3 mSize = Vector3.one;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mSize; } set { mSize = value; } }

		internal override Shape GetShape()
		{
			Transform lTransform = transform;
			Vector3 lHalf = Shape.Abs(Vector3.Scale(mSize, lTransform.lossyScale)) * 0.5f;
			return Shape.Box(lTransform.TransformPoint(mCenter), lTransform.rotation, lHalf);
		}
	}

	public class SphereCollider : Collider
	{
		private Vector3 mCenter = Vector3.zero;
		private float mRadius = 0.5f;

		/// <summary>
		/// Unity's SphereCollider also has a public center property, but this stub has none, so
		/// scripts can neither read nor set the sphere's offset from the object's origin.
		/// </summary>
		public float radius { get { return mRadius; } set { mRadius = value; } }

		internal override Shape GetShape()
		{
			Transform lTransform = transform;
			Vector3 lScale = Shape.Abs(lTransform.lossyScale);
			Vector3 lCenter = lTransform.TransformPoint(mCenter);
			return Shape.Capsule(lCenter, lCenter, mRadius * Mathf.Max(lScale.x, Mathf.Max(lScale.y, lScale.z)));
		}
	}

	public class CapsuleCollider : Collider
	{
		private Vector3 mCenter = Vector3.zero;
		private float mRadius = 0.5f;
		private float mHeight = 2.0f;
		private int mDirection = 1;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public float radius { get { return mRadius; } set { mRadius = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }
		/// The axis of the capsule: 0, 1, 2 = x, y, z.
		public int direction { get { return mDirection; } set { mDirection = value; } }

		internal override Shape GetShape()
		{
			Transform lTransform = transform;
			Vector3 lScale = Shape.Abs(lTransform.lossyScale);
			Vector3 lAxis = mDirection == 0 ? Vector3.right : mDirection == 2 ? Vector3.forward : Vector3.up;
			float lAxisScale = mDirection == 0 ? lScale.x : mDirection == 2 ? lScale.z : lScale.y;
			float lRoundScale = mDirection == 0 ? Mathf.Max(lScale.y, lScale.z) : mDirection == 2 ? Mathf.Max(lScale.x, lScale.y) : Mathf.Max(lScale.x, lScale.z);
			float lRadius = mRadius * lRoundScale;
			float lHalf = Mathf.Max(mHeight * lAxisScale * 0.5f - lRadius, 0.0f);
			Vector3 lCenter = lTransform.TransformPoint(mCenter);
			Vector3 lOffset = lTransform.rotation * lAxis * lHalf;
			return Shape.Capsule(lCenter - lOffset, lCenter + lOffset, lRadius);
		}
	}
}
