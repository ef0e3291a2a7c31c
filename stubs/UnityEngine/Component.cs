// Stand-in for Unity 4's UnityEngine.Component, Behaviour and MonoBehaviour (components on a GameObject,
// enabled state, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;
		[NonSerialized] internal bool mIsAwoken;

		internal override string GetName() { return mGameObject.name; }
		internal override void SetName(string iName) { mGameObject.name = iName; }

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.mTransform; } }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }

		/// Copies the serialized state of iSource into this clone (Instantiate). References into the copied
		/// hierarchy are pointed into the copy through iMap.
		internal virtual void CopyFrom(Component iSource, Dictionary<Object, Object> iMap)
		{
			Serialization.CopyFields(iSource, this, iMap);
		}

		/// Called once when the engine's own component first becomes active (as Awake is for scripts).
		internal virtual void EngineAwake() {}

		/// Per-frame work of the engine's own components (animation, navigation, particles).
		internal virtual void Tick(float iDeltaTime) {}
	}

	public class Behaviour : Component
	{
		private bool mEnabled = true;

		/// <summary>
		/// Setting enabled only stores the flag here; Unity also calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool mIsStarted;
		[NonSerialized] internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

		public MonoBehaviour() {}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(!mGameObject.activeInHierarchy)
			{
				Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", name));
				return Coroutine.Finished();
			}
			return Coroutine.Start(this, routine);
		}

		public void StopAllCoroutines()
		{
			foreach(Coroutine lCoroutine in mCoroutines.ToArray()) { lCoroutine.Stop(); }
		}
	}
}
