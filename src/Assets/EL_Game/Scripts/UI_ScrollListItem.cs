/*
 * Turns a scroll offset into one frozen frame of the first child Animation's clip, so the clip
 * defines how the item looks at each scroll position.
 */
using UnityEngine;

public class UI_ScrollListItem : MonoBehaviour {
	//----- params -----

	public bool IsVertical;
	public float ZeroFrame;

	//----- field -----

	private Animation mAnimation;
	private AnimationState mState;

	//----- method -----

	public void OnScroll(Vector2 iScroll) {
		SetupAnimation();
		if(mState == null) {
			return;
		}
		var aScroll = IsVertical ? iScroll.y : iScroll.x;
		// 60 scroll units equal one second of clip time. ZeroFrame shifts the origin, and the
		// result is clamped to the clip length. For example, offset 30 with ZeroFrame 0 samples
		// 0.5 s.
		var aTime = Mathf.Clamp((aScroll + ZeroFrame) / 60f, 0, mState.length);
		if(aTime != mState.time) {
			mState.time = aTime;
			mAnimation.Sample();
		}
	}

	//----- callback -----

	void Awake() {
		mAnimation = GetComponentInChildren<Animation>();
		mState = null;
	}

	//----- private -----

	private void SetupAnimation() {
		// Starts the clip at speed 0 whenever it is not playing, so its time only changes through
		// OnScroll.
		var aName = mAnimation.clip.name;
		if(!mAnimation.IsPlaying(aName)) {
			mAnimation.Play(aName);
			mState = mAnimation[aName];
			mState.speed = 0;
		}
	}
}
