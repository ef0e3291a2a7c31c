// Stand-in for Unity 4's UnityEngine.Physics, RaycastHit and Collision: Raycast against the colliders, and each frame
// (after FixedUpdate) rigidbody motion and the overlaps of colliders, sending OnTriggerEnter/Stay/Exit and
// OnCollisionEnter by Unity's rules. There is no collision response: nothing is pushed apart.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider mCollider;
		internal Vector3 mPoint;
		internal float mDistance;

		public Collider collider { get { return mCollider; } }
		public Vector3 point { get { return mPoint; } }
	}

	public class Collision
	{
		private readonly Collider mCollider;
		private readonly Rigidbody mRigidbody;

		internal Collision(Collider iCollider)
		{
			mCollider = iCollider;
			mRigidbody = iCollider.attachedRigidbody;
		}

		/// The other object: its rigidbody's object if it has one, as in Unity.
		public GameObject gameObject { get { return mRigidbody != null ? mRigidbody.gameObject : mCollider.gameObject; } }
	}

	public sealed class Physics
	{
		private static Vector3 sGravity = new Vector3(0.0f, -9.81f, 0.0f);
		/// The pairs of colliders overlapping since the last step, each with whether it is a trigger contact.
		private static Dictionary<(Collider, Collider), bool> sContacts = new Dictionary<(Collider, Collider), bool>();

		public static Vector3 gravity { get { return sGravity; } set { sGravity = value; } }

		// The layer collision matrix (Unity's physics settings): pairs of layers whose colliders never meet.
		private static readonly HashSet<(int, int)> sIgnoredLayers = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			(int, int) lKey = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
			if(ignore) { sIgnoredLayers.Add(lKey); } else { sIgnoredLayers.Remove(lKey); }
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return sIgnoredLayers.Contains(layer1 < layer2 ? (layer1, layer2) : (layer2, layer1));
		}

		//============================================================
		// Raycast
		//============================================================
		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit lHit;
			return Raycast(ray.origin, ray.direction, out lHit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		/// The nearest collider on the ray within distance whose layer is in layerMask (triggers too, as in Unity 4).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 lDirection = direction.normalized;
			if(lDirection.sqrMagnitude == 0.0f) { return false; }
			bool lIsHit = false;
			foreach(Collider lCollider in GetColliders())
			{
				if(((1 << lCollider.mGameObject.layer) & layerMask) == 0) { continue; }
				Shape lShape = lCollider.GetShape();
				float lDistance;
				if(lShape == null || !lShape.Raycast(origin, lDirection, out lDistance)) { continue; }
				if(lDistance > distance || (lIsHit && lDistance >= hitInfo.mDistance)) { continue; }
				hitInfo = new RaycastHit { mCollider = lCollider, mPoint = origin + lDirection * lDistance, mDistance = lDistance };
				lIsHit = true;
			}
			return lIsHit;
		}

		/// The enabled colliders on active objects.
		private static List<Collider> GetColliders()
		{
			List<Collider> lColliders = new List<Collider>();
			foreach(GameObject lObject in Engine.GetLiveObjects())
			{
				if(!lObject.activeInHierarchy) { continue; }
				foreach(Component lComponent in lObject.mComponents)
				{
					Collider lCollider = lComponent as Collider;
					if(lCollider != null && !lCollider.mIsDestroyed && lCollider.enabled) { lColliders.Add(lCollider); }
				}
			}
			return lColliders;
		}

		//============================================================
		// Simulation
		//============================================================
		internal static void Simulate(float iDeltaTime)
		{
			foreach(GameObject lObject in Engine.GetLiveObjects())
			{
				Rigidbody lBody = lObject.GetComponent<Rigidbody>();
				if(lBody != null && !lBody.isKinematic && lObject.activeInHierarchy) { lBody.Move(iDeltaTime); }
			}

			List<Collider> lColliders = GetColliders();
			Shape[] lShapes = new Shape[lColliders.Count];
			Rigidbody[] lBodies = new Rigidbody[lColliders.Count];
			for(int i = 0; i < lColliders.Count; i++)
			{
				lShapes[i] = lColliders[i].GetShape();
				lBodies[i] = lColliders[i].attachedRigidbody;
			}
			Dictionary<(Collider, Collider), bool> lContacts = new Dictionary<(Collider, Collider), bool>();
			for(int i = 0; i < lColliders.Count; i++)
			{
				for(int j = i + 1; j < lColliders.Count; j++)
				{
					// A pair needs a rigidbody; colliders of one rigidbody never meet; a collision needs a body that is not kinematic.
					if(ReferenceEquals(lBodies[i], lBodies[j])) { continue; }
					if(GetIgnoreLayerCollision(lColliders[i].gameObject.layer, lColliders[j].gameObject.layer)) { continue; }
					bool lIsTrigger = lColliders[i].isTrigger || lColliders[j].isTrigger;
					if(!lIsTrigger && !IsDynamic(lBodies[i]) && !IsDynamic(lBodies[j])) { continue; }
					if(lShapes[i] == null || lShapes[j] == null || !lShapes[i].Overlaps(lShapes[j])) { continue; }
					lContacts[Key(lColliders[i], lColliders[j])] = lIsTrigger;
				}
			}

			Dictionary<(Collider, Collider), bool> lPrevious = sContacts;
			sContacts = lContacts;
			foreach(KeyValuePair<(Collider, Collider), bool> lContact in lPrevious)
			{
				bool lIsTrigger;
				bool lIsKept = lContacts.TryGetValue(lContact.Key, out lIsTrigger) && lIsTrigger == lContact.Value;
				if(lContact.Value && !lIsKept) { SendPair(lContact.Key, "OnTriggerExit"); }
			}
			foreach(KeyValuePair<(Collider, Collider), bool> lContact in lContacts)
			{
				bool lWasTrigger;
				bool lIsNew = !lPrevious.TryGetValue(lContact.Key, out lWasTrigger) || lWasTrigger != lContact.Value;
				if(lContact.Value)
				{
					SendPair(lContact.Key, lIsNew ? "OnTriggerEnter" : "OnTriggerStay");
				}
				else if(lIsNew)
				{
					Send(lContact.Key.Item1, "OnCollisionEnter", new Collision(lContact.Key.Item2));
					Send(lContact.Key.Item2, "OnCollisionEnter", new Collision(lContact.Key.Item1));
				}
			}
		}

		private static bool IsDynamic(Rigidbody iBody)
		{
			return iBody != null && !iBody.isKinematic;
		}

		private static (Collider, Collider) Key(Collider iA, Collider iB)
		{
			return iA.mID < iB.mID ? (iA, iB) : (iB, iA);
		}

		/// Each side of the pair receives the other collider.
		private static void SendPair((Collider, Collider) iPair, string iMessage)
		{
			Send(iPair.Item1, iMessage, iPair.Item2);
			Send(iPair.Item2, iMessage, iPair.Item1);
		}

		/// To the collider's object and, if it is another, to its rigidbody's object.
		private static void Send(Collider iCollider, string iMessage, object iArgument)
		{
			Messages.Send(iCollider.mGameObject, iMessage, iArgument);
			Rigidbody lBody = iCollider.attachedRigidbody;
			if(lBody != null && !ReferenceEquals(lBody.mGameObject, iCollider.mGameObject)) { Messages.Send(lBody.mGameObject, iMessage, iArgument); }
		}
	}
}
