// Part of the Unity engine stand-in (not a Unity API): the frame loop that the host drives, and the input it feeds.
// One Step is one frame of 1/60 s: scene loads, FixedUpdate and physics, Start, Update, coroutines,
// animation and navigation, LateUpdate, then the objects destroyed during the frame go.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FRAME_SECONDS = 1.0f / 60.0f;

		private static readonly List<GameObject> sObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		private static readonly List<Component> sTickers = new List<Component>();
		private static readonly List<MonoBehaviour> sStartPending = new List<MonoBehaviour>();
		private static readonly List<Object> sDestroyQueue = new List<Object>();
		private static readonly Dictionary<Type, bool> sIsTicker = new Dictionary<Type, bool>();
		internal static readonly List<KeyValuePair<string, AsyncOperation>> sLevelLoads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static readonly List<Action> sFrameCallbacks = new List<Action>();
		internal static int sErrorCount;
		internal static bool sIsQuitRequested;

		/// Errors logged and exceptions thrown by scripts so far.
		public static int ErrorCount { get { return sErrorCount; } }

		/// Application.Quit was called.
		public static bool IsQuitRequested { get { return sIsQuitRequested; } }

		/// Folder of Resources (prefab files, XML) and of scene placeholders; beside the program by default.
		public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
		public static string ScenesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Scenes");

		//============================================================
		// Frame
		//============================================================
		public static void Step()
		{
			LoadLevels();
			Time.Advance();
			RunStarts();
			// FixedUpdate and the physics step run exactly once per frame here, with the frame's
			// delta, and are skipped while time is paused; Unity runs them zero or more times per
			// frame on its own fixed timestep.
			if(Time.timeScale > 0.0f)
			{
				foreach(MonoBehaviour lBehaviour in sBehaviours.ToArray()) { if(IsUpdated(lBehaviour)) { Messages.Call(lBehaviour, "FixedUpdate"); } }
				Physics.Simulate(Time.deltaTime);
				RunStarts();
			}
			foreach(MonoBehaviour lBehaviour in sBehaviours.ToArray()) { if(IsUpdated(lBehaviour)) { Messages.Call(lBehaviour, "Update"); } }
			Coroutine.ResumeAll();
			foreach(Action lCallback in sFrameCallbacks.ToArray()) { lCallback(); }
			foreach(Component lComponent in sTickers.ToArray())
			{
				Behaviour lBehaviour = lComponent as Behaviour;
				if(!lComponent.mIsDestroyed && lComponent.mGameObject.activeInHierarchy && (lBehaviour == null || lBehaviour.enabled)) { lComponent.Tick(Time.deltaTime); }
			}
			foreach(MonoBehaviour lBehaviour in sBehaviours.ToArray()) { if(IsUpdated(lBehaviour)) { Messages.Call(lBehaviour, "LateUpdate"); } }
			DestroyQueued();
			EndInputFrame();
		}

		/// Sends OnApplicationQuit to every script and writes PlayerPrefs, as Unity does when the program ends.
		public static void Quit()
		{
			foreach(MonoBehaviour lBehaviour in sBehaviours.ToArray())
			{
				if(!lBehaviour.mIsDestroyed && lBehaviour.mIsAwoken) { Messages.Call(lBehaviour, "OnApplicationQuit"); }
			}
			PlayerPrefs.Save();
		}

		private static bool IsUpdated(MonoBehaviour iBehaviour)
		{
			return !iBehaviour.mIsDestroyed && iBehaviour.mIsStarted && iBehaviour.enabled && iBehaviour.mGameObject.activeInHierarchy;
		}

		private static void RunStarts()
		{
			foreach(MonoBehaviour lBehaviour in sStartPending.ToArray())
			{
				if(lBehaviour.mIsDestroyed) { sStartPending.Remove(lBehaviour); continue; }
				if(!lBehaviour.enabled || !lBehaviour.mGameObject.activeInHierarchy) { continue; }
				sStartPending.Remove(lBehaviour);
				lBehaviour.mIsStarted = true;
				Messages.Call(lBehaviour, "Start");
			}
		}

		internal static void ReportException(Exception iException)
		{
			sErrorCount++;
			Console.Error.WriteLine("Exception: " + iException);
		}

		//============================================================
		// Objects
		//============================================================
		internal static void Register(GameObject iObject)
		{
			sObjects.Add(iObject);
		}

		internal static void Register(Component iComponent)
		{
			MonoBehaviour lBehaviour = iComponent as MonoBehaviour;
			if(lBehaviour != null) { sBehaviours.Add(lBehaviour); return; }
			Type lType = iComponent.GetType();
			bool lIsTicker;
			if(!sIsTicker.TryGetValue(lType, out lIsTicker))
			{
				lIsTicker = lType.GetMethod("Tick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).DeclaringType != typeof(Component);
				sIsTicker[lType] = lIsTicker;
			}
			if(lIsTicker) { sTickers.Add(iComponent); }
		}

		internal static IEnumerable<GameObject> GetLiveObjects()
		{
			List<GameObject> lObjects = new List<GameObject>();
			foreach(GameObject lObject in sObjects) { if(!lObject.mIsDestroyed) { lObjects.Add(lObject); } }
			return lObjects;
		}

		/// The live root objects, in the order they were made.
		public static GameObject[] GetRoots()
		{
			List<GameObject> lRoots = new List<GameObject>();
			foreach(GameObject lObject in GetLiveObjects()) { if(lObject.mTransform.mParent == null) { lRoots.Add(lObject); } }
			return lRoots.ToArray();
		}

		internal static void Awake(Component iComponent)
		{
			if(iComponent.mIsAwoken || iComponent.mIsDestroyed) { return; }
			iComponent.mIsAwoken = true;
			MonoBehaviour lBehaviour = iComponent as MonoBehaviour;
			if(lBehaviour == null)
			{
				iComponent.EngineAwake();
				return;
			}
			sStartPending.Add(lBehaviour);
			// Only Awake is sent at this point; Unity sends OnEnable right after Awake to an
			// enabled script.
			Messages.Call(lBehaviour, "Awake");
		}

		/// Awakes every component that is active in iObject's hierarchy and was not awoken yet.
		internal static void AwakeTree(GameObject iObject)
		{
			foreach(Transform lTransform in iObject.mTransform.GetDescendants(false))
			{
				foreach(Component lComponent in lTransform.mGameObject.mComponents.ToArray())
				{
					if(lTransform.mGameObject.activeInHierarchy) { Awake(lComponent); }
				}
			}
		}

		/// Applies a change of active state or parent: newly active objects awake, newly inactive ones lose their coroutines.
		internal static void ChangeActive(GameObject iObject, Action iChange)
		{
			if(iObject.mIsAsset)
			{
				iChange();
				return;
			}
			HashSet<GameObject> lWasActive = new HashSet<GameObject>();
			foreach(Transform lTransform in iObject.mTransform.GetDescendants(false)) { lWasActive.Add(lTransform.mGameObject); }
			iChange();
			List<Transform> lAll = iObject.mTransform.GetDescendants(true);
			foreach(Transform lTransform in lAll)
			{
				GameObject lObject = lTransform.mGameObject;
				if(lWasActive.Contains(lObject) && !lObject.activeInHierarchy)
				{
					foreach(Component lComponent in lObject.mComponents)
					{
						MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
						// Scripts on an object that goes inactive only lose their coroutines here;
						// Unity also sends them OnDisable.
						if(lBehaviour != null) { lBehaviour.StopAllCoroutines(); }
					}
				}
			}
			foreach(Transform lTransform in lAll)
			{
				if(!lWasActive.Contains(lTransform.mGameObject) && lTransform.mGameObject.activeInHierarchy)
				{
					foreach(Component lComponent in lTransform.mGameObject.mComponents.ToArray()) { Awake(lComponent); }
				}
			}
		}

		//============================================================
		// Destroy
		//============================================================
		internal static void QueueDestroy(Object iObject)
		{
			GameObject lObject = iObject as GameObject;
			Component lComponent = iObject as Component;
			if(lObject != null && (lObject.mIsAsset || lObject.mIsDestroyQueued)) { return; }
			// A Transform given to Destroy is skipped silently here, where Unity logs an error
			// that a Transform cannot be destroyed.
			if(lComponent != null && (lComponent is Transform || lComponent.mGameObject.mIsAsset)) { return; }
			if(lObject != null) { lObject.mIsDestroyQueued = true; }
			sDestroyQueue.Add(iObject);
		}

		private static void DestroyQueued()
		{
			while(sDestroyQueue.Count > 0)
			{
				Object[] lQueue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach(Object lObject in lQueue) { DestroyImmediate(lObject); }
			}
			sObjects.RemoveAll(o => o.mIsDestroyed);
			sBehaviours.RemoveAll(b => b.mIsDestroyed);
			sTickers.RemoveAll(c => c.mIsDestroyed);
		}

		internal static void DestroyImmediate(Object iObject)
		{
			if(iObject.mIsDestroyed) { return; }
			Component lComponent = iObject as Component;
			if(lComponent != null)
			{
				DestroyComponent(lComponent);
				lComponent.mGameObject.mComponents.Remove(lComponent);
				return;
			}
			GameObject lObject = (GameObject)iObject;
			List<Transform> lAll = lObject.mTransform.GetDescendants(true);
			foreach(Transform lTransform in lAll)
			{
				foreach(Component lPart in lTransform.mGameObject.mComponents.ToArray()) { DestroyComponent(lPart); }
			}
			foreach(Transform lTransform in lAll) { lTransform.mGameObject.mIsDestroyed = true; }
			if(lObject.mTransform.mParent != null) { lObject.mTransform.mParent.mChildren.Remove(lObject.mTransform); }
		}

		private static void DestroyComponent(Component iComponent)
		{
			if(iComponent.mIsDestroyed) { return; }
			MonoBehaviour lBehaviour = iComponent as MonoBehaviour;
			if(lBehaviour != null)
			{
				lBehaviour.StopAllCoroutines();
				// Unity sends OnDisable before OnDestroy to an enabled script on an active object;
				// here only OnDestroy is sent.
				if(lBehaviour.mIsAwoken) { Messages.Call(lBehaviour, "OnDestroy"); }
				lBehaviour.StopAllCoroutines();
			}
			iComponent.mIsDestroyed = true;
		}

		//============================================================
		// Levels
		//============================================================
		private static void LoadLevels()
		{
			// Every queued load completes at the start of the next frame, one after another,
			// however large the scene; a Unity async load can take several frames.
			while(sLevelLoads.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> lLoad = sLevelLoads[0];
				sLevelLoads.RemoveAt(0);
				bool lIsAdditive = lLoad.Value is AdditiveLoad;
				if(!lIsAdditive)
				{
					foreach(GameObject lRoot in GetRoots())
					{
						if(!lRoot.mDontDestroyOnLoad) { DestroyImmediate(lRoot); }
					}
					DestroyQueued();
				}
				PrefabLoader.BuildScene(lLoad.Key);
				lLoad.Value.mIsDone = true;
			}
		}

		internal sealed class AdditiveLoad : AsyncOperation {}

		//============================================================
		// Input
		//============================================================
		/// A new finger touches the screen at (x, y) (origin bottom left).
		public static void BeginTouch(float x, float y)
		{
			int lID = 0;
			while(Input.sTouches.Exists(t => t.mFingerId == lID)) { lID++; }
			Input.sTouches.Add(new Touch { mFingerId = lID, mPosition = new Vector2(x, y), mPhase = TouchPhase.Began });
		}

		/// The last finger down moves to (x, y).
		public static void MoveTouch(float x, float y)
		{
			if(Input.sTouches.Count == 0) { return; }
			int lIndex = Input.sTouches.Count - 1;
			Touch lTouch = Input.sTouches[lIndex];
			lTouch.mPosition = new Vector2(x, y);
			if(lTouch.mPhase != TouchPhase.Began) { lTouch.mPhase = TouchPhase.Moved; }
			Input.sTouches[lIndex] = lTouch;
		}

		/// Every finger leaves the screen.
		public static void EndTouches()
		{
			for(int i = 0; i < Input.sTouches.Count; i++)
			{
				Touch lTouch = Input.sTouches[i];
				lTouch.mPhase = TouchPhase.Ended;
				Input.sTouches[i] = lTouch;
			}
		}

		public static void PressKey(KeyCode iKey)
		{
			Input.sKeysDown.Add(iKey);
		}

		private static void EndInputFrame()
		{
			Input.sKeysDown.Clear();
			Input.sTouches.RemoveAll(t => t.mPhase == TouchPhase.Ended || t.mPhase == TouchPhase.Canceled);
			for(int i = 0; i < Input.sTouches.Count; i++)
			{
				Touch lTouch = Input.sTouches[i];
				lTouch.mPhase = TouchPhase.Stationary;
				Input.sTouches[i] = lTouch;
			}
		}
	}
}
