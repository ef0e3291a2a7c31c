// Part of the Unity engine stand-in (not a Unity API): a collider in world space, with the overlap and ray tests
// that Physics needs. A shape is a capsule (segment A-B grown by a radius; a sphere when A == B) or an oriented box.
using System;

namespace UnityEngine
{
	internal sealed class Shape
	{
		private const float EPSILON = 1e-4f;
		private const int SEARCH_STEPS = 40;

		private bool mIsBox;
		private Vector3 mA;
		private Vector3 mB;
		private float mRadius;
		private Vector3 mCenter;
		private Vector3[] mAxes;
		private float[] mHalf;
		private float mBoundRadius;

		internal static Shape Capsule(Vector3 iA, Vector3 iB, float iRadius)
		{
			return new Shape { mA = iA, mB = iB, mRadius = iRadius, mCenter = (iA + iB) * 0.5f, mBoundRadius = (iB - iA).magnitude * 0.5f + iRadius };
		}

		internal static Shape Box(Vector3 iCenter, Quaternion iRotation, Vector3 iHalf)
		{
			return new Shape
			{
				mIsBox = true, mCenter = iCenter, mBoundRadius = iHalf.magnitude,
				mAxes = new Vector3[] { iRotation * Vector3.right, iRotation * Vector3.up, iRotation * Vector3.forward },
				mHalf = new float[] { iHalf.x, iHalf.y, iHalf.z },
			};
		}

		internal static Vector3 Abs(Vector3 iVector)
		{
			return new Vector3(Math.Abs(iVector.x), Math.Abs(iVector.y), Math.Abs(iVector.z));
		}

		//============================================================
		// Overlap
		//============================================================
		internal bool Overlaps(Shape iOther)
		{
			if((mCenter - iOther.mCenter).magnitude > mBoundRadius + iOther.mBoundRadius + EPSILON) { return false; }
			if(mIsBox && iOther.mIsBox) { return BoxesOverlap(this, iOther); }
			if(mIsBox) { return iOther.Overlaps(this); }
			return SegmentDistance(iOther) <= mRadius + (iOther.mIsBox ? 0.0f : iOther.mRadius) + EPSILON;
		}

		/// The least distance from this capsule's segment to the other's core (its segment, or its box).
		/// The distance from a point moving along a segment to a convex core is convex, so a ternary search finds it.
		private float SegmentDistance(Shape iOther)
		{
			if((mB - mA).sqrMagnitude < EPSILON * EPSILON) { return iOther.CoreDistance(mA); }
			float lLow = 0.0f;
			float lHigh = 1.0f;
			for(int i = 0; i < SEARCH_STEPS; i++)
			{
				float lFirst = lLow + (lHigh - lLow) / 3.0f;
				float lSecond = lHigh - (lHigh - lLow) / 3.0f;
				if(iOther.CoreDistance(Vector3.Lerp(mA, mB, lFirst)) <= iOther.CoreDistance(Vector3.Lerp(mA, mB, lSecond))) { lHigh = lSecond; }
				else { lLow = lFirst; }
			}
			return iOther.CoreDistance(Vector3.Lerp(mA, mB, (lLow + lHigh) * 0.5f));
		}

		/// The distance from iPoint to the box, or to the capsule's segment.
		private float CoreDistance(Vector3 iPoint)
		{
			Vector3 lOffset = iPoint - mCenter;
			if(mIsBox)
			{
				float lSum = 0.0f;
				for(int i = 0; i < 3; i++)
				{
					float lOut = Math.Abs(Vector3.Dot(lOffset, mAxes[i])) - mHalf[i];
					if(lOut > 0.0f) { lSum += lOut * lOut; }
				}
				return (float)Math.Sqrt(lSum);
			}
			Vector3 lSegment = mB - mA;
			float lLength = lSegment.sqrMagnitude;
			float lT = lLength > 0.0f ? Mathf.Clamp01(Vector3.Dot(iPoint - mA, lSegment) / lLength) : 0.0f;
			return (iPoint - (mA + lSegment * lT)).magnitude;
		}

		/// Separating axis test of two oriented boxes: the faces of each and the cross products of their edges.
		private static bool BoxesOverlap(Shape iA, Shape iB)
		{
			Vector3 lOffset = iB.mCenter - iA.mCenter;
			for(int i = 0; i < 15; i++)
			{
				Vector3 lAxis = i < 3 ? iA.mAxes[i] : i < 6 ? iB.mAxes[i - 3] : Vector3.Cross(iA.mAxes[(i - 6) / 3], iB.mAxes[(i - 6) % 3]);
				float lLength = lAxis.magnitude;
				if(lLength < EPSILON) { continue; }
				float lReach = iA.Project(lAxis) + iB.Project(lAxis) + EPSILON * lLength;
				if(Math.Abs(Vector3.Dot(lOffset, lAxis)) > lReach) { return false; }
			}
			return true;
		}

		private float Project(Vector3 iAxis)
		{
			return Math.Abs(Vector3.Dot(mAxes[0], iAxis)) * mHalf[0] + Math.Abs(Vector3.Dot(mAxes[1], iAxis)) * mHalf[1] + Math.Abs(Vector3.Dot(mAxes[2], iAxis)) * mHalf[2];
		}

		//============================================================
		// Ray
		//============================================================
		/// Where a ray from iOrigin along the unit iDirection enters the shape; a ray starting inside hits nothing, as in Unity.
		internal bool Raycast(Vector3 iOrigin, Vector3 iDirection, out float oDistance)
		{
			oDistance = float.PositiveInfinity;
			return mIsBox ? RaycastBox(iOrigin, iDirection, ref oDistance) : RaycastCapsule(iOrigin, iDirection, ref oDistance);
		}

		private bool RaycastBox(Vector3 iOrigin, Vector3 iDirection, ref float oDistance)
		{
			float lEnter = float.NegativeInfinity;
			float lExit = float.PositiveInfinity;
			Vector3 lOffset = iOrigin - mCenter;
			for(int i = 0; i < 3; i++)
			{
				float lStart = Vector3.Dot(lOffset, mAxes[i]);
				float lSpeed = Vector3.Dot(iDirection, mAxes[i]);
				if(Math.Abs(lSpeed) < 1e-8f)
				{
					if(Math.Abs(lStart) > mHalf[i]) { return false; }
					continue;
				}
				float lNear = (-Math.Sign(lSpeed) * mHalf[i] - lStart) / lSpeed;
				float lFar = (Math.Sign(lSpeed) * mHalf[i] - lStart) / lSpeed;
				lEnter = Math.Max(lEnter, lNear);
				lExit = Math.Min(lExit, lFar);
			}
			if(lEnter < 0.0f || lEnter > lExit) { return false; }
			oDistance = lEnter;
			return true;
		}

		private bool RaycastCapsule(Vector3 iOrigin, Vector3 iDirection, ref float oDistance)
		{
			if(CoreDistance(iOrigin) < mRadius) { return false; }
			RaycastSphere(mA, iOrigin, iDirection, ref oDistance);
			RaycastSphere(mB, iOrigin, iDirection, ref oDistance);
			Vector3 lSegment = mB - mA;
			float lLength = lSegment.magnitude;
			if(lLength > EPSILON)
			{
				// The side: the part of the ray across the axis meets the circle of the radius.
				Vector3 lAxis = lSegment / lLength;
				Vector3 lStart = iOrigin - mA;
				Vector3 lAcross = iDirection - lAxis * Vector3.Dot(iDirection, lAxis);
				Vector3 lStartAcross = lStart - lAxis * Vector3.Dot(lStart, lAxis);
				float lA = lAcross.sqrMagnitude;
				float lB = Vector3.Dot(lStartAcross, lAcross);
				float lDiscriminant = lB * lB - lA * (lStartAcross.sqrMagnitude - mRadius * mRadius);
				if(lA > 1e-12f && lDiscriminant >= 0.0f)
				{
					float lT = (-lB - (float)Math.Sqrt(lDiscriminant)) / lA;
					float lAlong = Vector3.Dot(lStart + iDirection * lT, lAxis);
					if(lT >= 0.0f && lT < oDistance && lAlong >= 0.0f && lAlong <= lLength) { oDistance = lT; }
				}
			}
			return !float.IsPositiveInfinity(oDistance);
		}

		private void RaycastSphere(Vector3 iCenter, Vector3 iOrigin, Vector3 iDirection, ref float oDistance)
		{
			Vector3 lOffset = iOrigin - iCenter;
			float lB = Vector3.Dot(lOffset, iDirection);
			float lDiscriminant = lB * lB - (lOffset.sqrMagnitude - mRadius * mRadius);
			if(lDiscriminant < 0.0f) { return; }
			float lT = -lB - (float)Math.Sqrt(lDiscriminant);
			if(lT < 0.0f || lT >= oDistance) { return; }
			oDistance = lT;
		}
	}
}
