// Stand-in for Unity 4's UnityEngine.Transform: the hierarchy, local and world position/rotation/scale
// (setting parent keeps the world pose, as Unity 4 does), Find, children and LookAt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform mParent;
		[NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;

		//============================================================
		// Local
		//============================================================
		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		//============================================================
		// World
		//============================================================
		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			// Scales multiply axis by axis and ignore rotation between levels, while Unity's
			// lossyScale allows for a rotated child under a parent with non-uniform scale; for
			// example, a parent scaled (2, 1, 1) with a child turned 90 degrees about y gives 2 on
			// the child's x here but about 1 in Unity.
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 iPosition)
		{
			return rotation * Vector3.Scale(lossyScale, iPosition) + position;
		}

		public Vector3 InverseTransformPoint(Vector3 iPosition)
		{
			Vector3 lLocal = Quaternion.Inverse(rotation) * (iPosition - position);
			Vector3 lScale = lossyScale;
			return new Vector3(Divide(lLocal.x, lScale.x), Divide(lLocal.y, lScale.y), Divide(lLocal.z, lScale.z));
		}

		private static float Divide(float iValue, float iScale)
		{
			return iScale == 0.0f ? 0.0f : iValue / iScale;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 lDirection = worldPosition - position;
			if(lDirection.sqrMagnitude > 0.0f) { rotation = Quaternion.LookRotation(lDirection, Vector3.up); }
		}

		//============================================================
		// Hierarchy
		//============================================================
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get
			{
				Transform lTransform = this;
				while(lTransform.mParent != null) { lTransform = lTransform.mParent; }
				return lTransform;
			}
		}

		public int childCount { get { return mChildren.Count; } }

		public Transform GetChild(int index)
		{
			return mChildren[index];
		}

		public void SetParent(Transform iParent)
		{
			if(ReferenceEquals(iParent, mParent)) { return; }
			Vector3 lPosition = position;
			Quaternion lRotation = rotation;
			Vector3 lScale = lossyScale;
			Engine.ChangeActive(mGameObject, () =>
			{
				if(mParent != null) { mParent.mChildren.Remove(this); }
				mParent = iParent;
				if(iParent != null) { iParent.mChildren.Add(this); }
			});
			position = lPosition;
			rotation = lRotation;
			Vector3 lParentScale = mParent == null ? Vector3.one : mParent.lossyScale;
			mLocalScale = new Vector3(Divide(lScale.x, lParentScale.x), Divide(lScale.y, lParentScale.y), Divide(lScale.z, lParentScale.z));
		}

		internal void SetParentLocal(Transform iParent)
		{
			if(mParent != null) { mParent.mChildren.Remove(this); }
			mParent = iParent;
			if(iParent != null) { iParent.mChildren.Add(this); }
		}

		public Transform Find(string name)
		{
			Transform lTransform = this;
			foreach(string lPart in name.Split('/'))
			{
				Transform lFound = null;
				foreach(Transform lChild in lTransform.mChildren)
				{
					if(lChild.name == lPart) { lFound = lChild; break; }
				}
				if(lFound == null) { return null; }
				lTransform = lFound;
			}
			return lTransform;
		}

		public bool IsChildOf(Transform parent)
		{
			for(Transform lTransform = this; lTransform != null; lTransform = lTransform.mParent)
			{
				if(ReferenceEquals(lTransform, parent)) { return true; }
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerating a snapshot visits every child even if children are reparented inside the
			// loop, unlike Unity, where detaching children during a foreach skips some of them.
			return mChildren.ToArray().GetEnumerator();
		}

		/// This transform and every descendant, depth first (only the active ones unless iIncludeInactive).
		internal List<Transform> GetDescendants(bool iIncludeInactive)
		{
			List<Transform> lResult = new List<Transform>();
			if(iIncludeInactive || mGameObject.activeInHierarchy) { CollectDescendants(this, iIncludeInactive, lResult); }
			return lResult;
		}

		private static void CollectDescendants(Transform iTransform, bool iIncludeInactive, List<Transform> oResult)
		{
			oResult.Add(iTransform);
			foreach(Transform lChild in iTransform.mChildren)
			{
				if(iIncludeInactive || lChild.mGameObject.mActiveSelf) { CollectDescendants(lChild, iIncludeInactive, oResult); }
			}
		}

		/// Whether this object's name is iPath, or its path ends with iPath ("A/B").
		internal bool IsPath(string iPath)
		{
			string[] lParts = iPath.TrimStart('/').Split('/');
			Transform lTransform = this;
			for(int i = lParts.Length - 1; i >= 0; i--)
			{
				if(lTransform == null || lTransform.name != lParts[i]) { return false; }
				lTransform = lTransform.mParent;
			}
			return !iPath.StartsWith("/") || lTransform == null;
		}
	}
}
