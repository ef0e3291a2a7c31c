/*
 * Serves as the base receiver for trigger events forwarded by TriggerCollider. Its handlers are
 * empty virtuals for subclasses to override, and RegisterCollider records each forwarding
 * collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerController : MonoBehaviour
{
	private List<TriggerCollider> mColliders;

	public virtual void OnTriggerEnter(Collider iCollider)
	{
	}

	public virtual void OnTriggerStay(Collider iCollider)
	{
	}

	public virtual void OnTriggerExit(Collider iCollider)
	{
	}

	public virtual void RegisterCollider(TriggerCollider iCollider)
	{
		// The list is created on first registration rather than in Awake, so registration does not
		// depend on which object's Awake runs first.
		if (mColliders == null)
		{
			mColliders = new List<TriggerCollider>();
		}
		mColliders.Add(iCollider);
	}

	protected virtual void Awake()
	{
	}
}
