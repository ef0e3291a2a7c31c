// Part of the Unity engine stand-in: Instantiate copies a whole hierarchy; references inside it point into the copy.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object iOriginal, bool iIsPose, Vector3 iPosition, Quaternion iRotation)
		{
			// Only a GameObject or a Component can be copied here: any other Object, which Unity
			// can also instantiate, makes this cast throw.
			GameObject lSource = iOriginal as GameObject ?? ((Component)iOriginal).gameObject;
			Dictionary<Object, Object> lMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> lSources = new List<Component>();
			GameObject lClone = CloneTree(lSource, lMap, lSources);
			foreach(Component lComponent in lSources) { ((Component)lMap[lComponent]).CopyFrom(lComponent, lMap); }

			lClone.name = lSource.name + "(Clone)";
			lClone.mTransform.localScale = lSource.mTransform.localScale;
			lClone.mTransform.position = iIsPose ? iPosition : lSource.mTransform.position;
			lClone.mTransform.rotation = iIsPose ? iRotation : lSource.mTransform.rotation;
			Engine.AwakeTree(lClone);
			return lMap[iOriginal];
		}

		private static GameObject CloneTree(GameObject iSource, Dictionary<Object, Object> iMap, List<Component> oSources)
		{
			GameObject lObject = new GameObject(iSource.name, false);
			lObject.mActiveSelf = iSource.mActiveSelf;
			lObject.layer = iSource.layer;
			lObject.tag = iSource.tag;
			iMap[iSource] = lObject;
			foreach(Component lComponent in iSource.mComponents)
			{
				if(lComponent.mIsDestroyed) { continue; }
				Component lCopy = lComponent is Transform ? lObject.mTransform : lObject.CreateComponent(lComponent.GetType());
				iMap[lComponent] = lCopy;
				oSources.Add(lComponent);
			}
			foreach(Transform lChild in iSource.mTransform.mChildren)
			{
				CloneTree(lChild.mGameObject, iMap, oSources).mTransform.SetParentLocal(lObject.mTransform);
			}
			return lObject;
		}
	}
}
