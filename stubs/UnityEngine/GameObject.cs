// Stand-in for Unity 4's UnityEngine.GameObject: components, the active state (Awake on first activation,
// coroutines stopped on deactivation), Find, tags, layers and SendMessage/BroadcastMessage by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
		[NonSerialized] internal Transform mTransform;
		[NonSerialized] internal bool mActiveSelf = true;
		[NonSerialized] internal bool mIsAsset;
		[NonSerialized] internal bool mDontDestroyOnLoad;
		[NonSerialized] internal bool mIsDestroyQueued;
		[NonSerialized] private int mLayer;
		[NonSerialized] private string mTag = "Untagged";

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) : this(name, false) {}

		internal GameObject(string iName, bool iIsAsset)
		{
			this.name = iName;
			mIsAsset = iIsAsset;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if(!iIsAsset) { Engine.Register(this); }
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public int layer { get { return mLayer; } set { mLayer = value; } }
		/// <summary>
		/// Unity throws when a tag that is not defined in its tag manager is set. This stub takes
		/// any string, and FindGameObjectsWithTag with an unknown tag gives an empty array where
		/// Unity throws.
		/// </summary>
		public string tag { get { return mTag; } set { mTag = value; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for(Transform lTransform = mTransform; !ReferenceEquals(lTransform, null); lTransform = lTransform.mParent)
				{
					if(!lTransform.mGameObject.mActiveSelf) { return false; }
				}
				return true;
			}
		}

		/// Unity 4's obsolete "active": the object is active in the hierarchy.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			Engine.ChangeActive(this, () => mActiveSelf = value);
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.ChangeActive(this, () =>
			{
				foreach(Transform lTransform in mTransform.GetDescendants(true)) { lTransform.mGameObject.mActiveSelf = state; }
			});
		}

		//============================================================
		// Components
		//============================================================
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponentInternal(componentType, true);
		}

		internal Component AddComponentInternal(Type iType, bool iIsAwake)
		{
			if(iType == typeof(Transform)) { return mTransform; }
			foreach(RequireComponent lRequire in iType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Unity's RequireComponent can name up to three types, and Unity adds each missing
				// one. This stub reads only the first, so a second or third required type is never
				// added here.
				Type lRequired = lRequire.m_Type0;
				if(lRequired != null && lRequired != iType && GetComponent(lRequired) == null) { AddComponentInternal(lRequired, iIsAwake); }
			}
			Component lComponent = CreateComponent(iType);
			if(iIsAwake && !mIsAsset && activeInHierarchy) { Engine.Awake(lComponent); }
			return lComponent;
		}

		internal Component CreateComponent(Type iType)
		{
			Component lComponent = (Component)Activator.CreateInstance(iType, true);
			lComponent.mGameObject = this;
			mComponents.Add(lComponent);
			if(!mIsAsset) { Engine.Register(lComponent); }
			return lComponent;
		}

		public T GetComponent<T>()
		{
			foreach(Component lComponent in mComponents)
			{
				if(!lComponent.mIsDestroyed && lComponent is T) { return (T)(object)lComponent; }
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach(Component lComponent in mComponents)
			{
				if(!lComponent.mIsDestroyed && type.IsInstanceOfType(lComponent)) { return lComponent; }
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			foreach(Transform lTransform in mTransform.GetDescendants(false))
			{
				T lFound = lTransform.mGameObject.GetComponent<T>();
				if(lFound != null) { return lFound; }
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> lResult = new List<T>();
			foreach(Transform lTransform in mTransform.GetDescendants(includeInactive))
			{
				foreach(Component lComponent in lTransform.mGameObject.mComponents)
				{
					if(!lComponent.mIsDestroyed && lComponent is T) { lResult.Add((T)(object)lComponent); }
				}
			}
			return lResult.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> lResult = new List<T>();
			foreach(Component lComponent in mComponents)
			{
				if(!lComponent.mIsDestroyed && lComponent is T) { lResult.Add((T)(object)lComponent); }
			}
			return lResult.ToArray();
		}

		//============================================================
		// Messages
		//============================================================
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool lIsReceived = Messages.Send(this, methodName, value);
			if(!lIsReceived && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError(string.Format("SendMessage {0} has no receiver! ({1})", methodName, name));
			}
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool lIsReceived = false;
			foreach(Transform lTransform in mTransform.GetDescendants(false))
			{
				lIsReceived |= Messages.Send(lTransform.mGameObject, methodName, parameter);
			}
			if(!lIsReceived && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError(string.Format("BroadcastMessage {0} has no receiver! ({1})", methodName, name));
			}
		}

		//============================================================
		// Find
		//============================================================
		public static GameObject Find(string name)
		{
			foreach(GameObject lObject in Engine.GetLiveObjects())
			{
				if(!lObject.activeInHierarchy) { continue; }
				if(lObject.mTransform.IsPath(name)) { return lObject; }
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> lResult = new List<GameObject>();
			foreach(GameObject lObject in Engine.GetLiveObjects())
			{
				if(lObject.activeInHierarchy && lObject.mTag == tag) { lResult.Add(lObject); }
			}
			return lResult.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}
