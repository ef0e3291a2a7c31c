// Stand-in for Unity 4's UnityEngine.Object: names, Unity's "fake null" after Destroy,
// Destroy at the end of the frame, Instantiate as a deep copy, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool mIsDestroyed;
		[NonSerialized] private string mName = string.Empty;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return mName; }
		internal virtual void SetName(string iName) { mName = iName ?? string.Empty; }

		internal static bool IsNull(Object iObject)
		{
			return ReferenceEquals(iObject, null) || iObject.mIsDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool lXNull = IsNull(x);
			bool lYNull = IsNull(y);
			if(lXNull || lYNull) { return lXNull && lYNull; }
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object iOther)
		{
			if(iOther == null) { return IsNull(this); }
			return ReferenceEquals(this, iOther);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// Unity writes the full type name here, as in "Cube (UnityEngine.GameObject)". This
			// stub writes only the short name, giving "Cube (GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			if(IsNull(obj)) { return; }
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject lObject = target as GameObject;
			if(lObject == null && target is Component) { lObject = ((Component)target).gameObject; }
			if(lObject == null) { return; }
			lObject.transform.root.gameObject.mDontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if(IsNull(original)) { throw new ArgumentException("The thing you want to instantiate is null."); }
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if(IsNull(original)) { throw new ArgumentException("The thing you want to instantiate is null."); }
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] lFound = FindObjectsOfType(type);
			return lFound.Length > 0 ? lFound[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> lResult = new List<Object>();
			foreach(GameObject lObject in Engine.GetLiveObjects())
			{
				if(!lObject.activeInHierarchy) { continue; }
				if(type.IsInstanceOfType(lObject)) { lResult.Add(lObject); continue; }
				foreach(Component lComponent in lObject.mComponents)
				{
					if(!lComponent.mIsDestroyed && type.IsInstanceOfType(lComponent)) { lResult.Add(lComponent); }
				}
			}
			// As in Unity, the array is of the asked type, so that "FindObjectsOfType(typeof(T)) as T[]" works.
			if(!typeof(Object).IsAssignableFrom(type)) { return lResult.ToArray(); }
			Object[] lArray = (Object[])Array.CreateInstance(type, lResult.Count);
			lResult.CopyTo(lArray);
			return lArray;
		}
	}
}
