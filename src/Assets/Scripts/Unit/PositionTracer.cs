/*
 * Copies a target's world position onto this object every frame, leaving rotation alone; with no
 * target it stays put.
 */
using UnityEngine;

public class PositionTracer : MonoBehaviour {
	private Transform mTransform;
	
	private Transform mTarget;
	
	public void SetTarget( Transform iTarget ) {
		mTarget = iTarget;
	}
	
	private void Awake() {
		mTransform = transform;
		
		mTarget = null;
	}

	private void Update () {
		if ( mTarget != null ) {
			mTransform.position = mTarget.position;
		}
	}
}
