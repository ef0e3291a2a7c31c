/*
 * Forwards trigger events from a collider object to the nearest TriggerController on itself or an
 * ancestor, so one controller can handle several colliders. It registers itself during Awake, and
 * if no controller is found, its events are dropped.
 */
using UnityEngine;

public class TriggerCollider : MonoBehaviour
{
	private TriggerController mController;

	private void Awake()
	{
		mController = null;

		// The walk checks this transform first and stops at the first controller found going
		// upward.
		for (Transform aTransform = transform ; aTransform != null ; aTransform = aTransform.parent)
		{
			mController = aTransform.GetComponent<TriggerController>();
			if (mController != null)
			{
				mController.RegisterCollider(this);
				break;
			}
		}
	}

	private void OnTriggerEnter(Collider iCollider)
	{
		if (mController == null) { return; }
		mController.OnTriggerEnter(iCollider);
	}

	private void OnTriggerStay(Collider iCollider)
	{
		if (mController == null) { return; }
		mController.OnTriggerStay(iCollider);
	}

	private void OnTriggerExit(Collider iCollider)
	{
		if (mController == null) { return; }
		mController.OnTriggerExit(iCollider);
	}
}
