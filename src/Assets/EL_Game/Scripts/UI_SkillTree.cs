/*
 * Hosts a pannable, pinch-zoomable skill tree. SetUp creates the tree UI, places TreeRoot at the
 * tree area's origin and parents the tree under it. After that, Update clamps the scroll value
 * each frame and writes it into TreeRoot's local position. Zoom stays within SCALE_MIN to
 * SCALE_MAX, and every scale change recomputes symmetric scroll limits from the area size.
 * MoveTree starts a coroutine that eases scale and scroll toward a target; a counter lets a newer
 * move cancel an older one. Unlock, select and status calls are passed to every start skill of the
 * tree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_SkillTree : UI_Scroll {
	//----- params -----

	private const float SCALE_MIN = 0.16f;
	private const float SCALE_MAX = 0.8f;

	public Transform TreeRoot;
	public UI_ClassSymbol ClassSymbol;

	//----- field -----

	private UI_PinchScale mPinchScale;
	private Transform mTreeTransform;
	private AZ_SkillTree mTree;
	private UI_Area mArea;
	private float mScale;
	private Vector2 mScrollValue;
	private bool mIsAutoMove;
	private int mAutoMoveCount;

	//----- method -----

	public void SetPinch(bool iIs) {
		mPinchScale.SetEnabled(iIs);
	}
	public void SetScroll(bool iIs) {
		SetEnabled(iIs);
	}

	public float GetScale() {
		return mScale;
	}
	public Vector2 GetScrollValue() {
		return mScrollValue;
	}
	public bool IsAutoMove() {
		return mIsAutoMove;
	}

	public void SetUp() {
		mTreeTransform = UI_Manager.CreateUI<Transform>(transform, "UI_SkillTree");
		mTree = mTreeTransform.GetComponent<AZ_SkillTree>();
		mArea = mTree.Area;

		mPinchScale.SetScaleMin(SCALE_MIN);
		mPinchScale.SetScaleMax(SCALE_MAX);
		// Clamping 1.0 into 0.16..0.8 gives 0.8, so the tree opens at its largest scale.
		mPinchScale.SetScale(Mathf.Clamp(1.0f, SCALE_MIN, SCALE_MAX));

		// Reparenting keeps world position. Zeroing TreeRoot under the area and then restoring its
		// old parent therefore leaves it at the area's origin in world space.
		var aParent = TreeRoot.parent;
		TreeRoot.parent = mArea.transform;
		TreeRoot.localPosition = Vector3.zero;
		TreeRoot.parent = aParent;
		mTreeTransform.parent = TreeRoot;

		mScale = 0.0f;
		SetScale(mPinchScale.GetScale());
		// The starting scroll is taken from the tree's own local position.
		Vector2 aScroll = mTreeTransform.localPosition;
		SetScroll(aScroll);

		mTree.SetUp();
	}

	public bool IsUnlockable(int iID) {
		// Returns true as soon as any start skill reports the ID as unlockable.
		foreach(var aTree in mTree.StartSkills) {
			if(aTree.IsUnlockable(iID)) {
				return true;
			}
		}
		return false;
	}
	public void UnlockSkill(int iID) {
		foreach(var aTree in mTree.StartSkills) {
			aTree.UnlockSkill(iID);
		}
	}

	public void SetScale(float iScale) {
		mScale = Mathf.Clamp(iScale, SCALE_MIN, SCALE_MAX);
		mPinchScale.SetScale(mScale);
		TreeRoot.localScale = new Vector3(mScale, mScale, 1f);
		// Example: area width 2000, scale 0.5 and view width 600 give (1000 - 600) * 0.5 = 200, so
		// scroll x ranges from -200 to 200. When the scaled content is smaller than the view, both
		// limits are 0 and that axis is locked.
		var aScrollMax = ((mArea.Size * mScale) - ScrollArea.Size) * 0.5f;
		if(aScrollMax.x < 0) {
			aScrollMax.x = 0;
		}
		if(aScrollMax.y < 0) {
			aScrollMax.y = 0;
		}
		var aScrollMin = -aScrollMax;
		SetScrollMin(aScrollMin);
		SetScrollMax(aScrollMax);
		UpdateSymbolAlpha();
	}

	/// <summary>
	/// Returns the first match across the start skills, or null if none has the ID.
	/// </summary>
	public Transform GetSkill(int iSkillID) {
		Transform aTransform = null;
		foreach(var aTree in mTree.StartSkills) {
			aTransform = aTree.GetTransform(iSkillID);
			if(aTransform != null) {
				break;
			}
		}
		return aTransform;
	}

	public void SelectSkill(int iSkillID) {
		foreach(var aTree in mTree.StartSkills) {
			aTree.SelectSkill(iSkillID);
		}
	}

	public void UpdateStatus() {
		foreach(var aTree in mTree.StartSkills) {
			aTree.UpdateStatus();
		}
	}

	public YieldInstruction MoveTree(int iSkillID) {
		return MoveTree(iSkillID, mScale, 0.5f);
	}
	public YieldInstruction MoveTree(int iSkillID, float iScale, float iSeconds) {
		var aBox = GetSkill(iSkillID);
		if(aBox == null) {
			// Returns null when the skill is not in the tree; no move starts and mIsAutoMove is
			// left unchanged.
			return null;
		}
		// The world offset from TreeRoot to the box becomes the target scroll. x is negated here
		// and y is negated when Update writes TreeRoot.localPosition, so the root moves opposite
		// to the offset on both axes.
		Vector2 aScroll = aBox.position - TreeRoot.position;
		aScroll.x *= -1f;
		return MoveTree(aScroll, iScale, iSeconds);
	}
	public YieldInstruction MoveTree(Vector2 iScroll, float iScale, float iSeconds) {
		// Incrementing the counter makes any earlier AutoMove coroutine fail its count check and
		// stop on its next step.
		mIsAutoMove = true;
		return StartCoroutine(AutoMove(++mAutoMoveCount, iScroll, iScale, iSeconds));
	}

	//----- callback -----

	protected override void Awake() {
		base.Awake();
		mPinchScale = GetComponent<UI_PinchScale>();
		mTreeTransform = null;
		mTree = null;
		mArea = null;
		mScale = 1f;
		mScrollValue = Vector2.zero;
		mIsAutoMove = false;
	}
	protected override void Update() {
		base.Update();
		// During an auto move, the scale set by the coroutine is reapplied and the scroll it set
		// is adopted. During an active pinch only the scale follows the pinch and mScrollValue
		// keeps its last value. Otherwise the ordinary scroll is read.
		if(mIsAutoMove) {
			Stop();
			SetScale(mPinchScale.GetScale());
			mScrollValue = GetScroll();
		}
		else if(mPinchScale.IsEnabled() && mPinchScale.IsSampling()) {
			Stop();
			SetScale(mPinchScale.GetScale());
		}
		else {
			mScrollValue = GetScroll();
		}

		// Before SetUp there is no tree, so nothing is clamped or written.
		if(mTreeTransform != null) {
			var aScrollMin = GetScrollMin();
			var aScrollMax = GetScrollMax();
			mScrollValue.x = Mathf.Clamp(mScrollValue.x, aScrollMin.x, aScrollMax.x);
			mScrollValue.y = Mathf.Clamp(mScrollValue.y, aScrollMin.y, aScrollMax.y);
			SetScroll(mScrollValue);
			Vector2 aScroll = mScrollValue;
			aScroll.y *= -1;
			TreeRoot.localPosition = aScroll;
		}
	}

	//----- private -----

	private void UpdateSymbolAlpha() {
		var aScale = mPinchScale.GetScale();
		var aMinScale = mPinchScale.GetScaleMin();
		var aMaxScale = mPinchScale.GetScaleMax();
		// Alpha falls linearly from 1 at minimum scale to 0 at maximum scale. For example, scale
		// 0.48 gives (0.8 - 0.48) / 0.64 = 0.5.
		var aAlphaMax = 0.0f + (1.0f * ((aMaxScale - aScale) / (aMaxScale - aMinScale)));
		ClassSymbol.SetAlphaMax(aAlphaMax);
	}

	private IEnumerator AutoMove(int iCount, Vector2 iScroll, float iScale, float iSeconds) {
		if(mIsAutoMove) {
			// The start scale and scroll are captured once, so every step interpolates from fixed
			// values.
			Vector2 aPreviousScroll = GetScroll();
			var aPreviousScale = mScale;
			float aSeconds = 0;
			while(mIsAutoMove && iCount == mAutoMoveCount && aSeconds < iSeconds) {
				// Sine ease-out: the rate starts fast and slows near the end, reaching about 0.707
				// at half time. The loop ends when time runs out, a newer move starts or
				// mIsAutoMove is cleared. With iSeconds 0 it does not run at all.
				var aRate = Mathf.Sin(Mathf.PI * .5f * (aSeconds / iSeconds));
				SetScale(aPreviousScale + ((iScale - aPreviousScale) * aRate));
				SetScroll(aPreviousScroll + ((iScroll - aPreviousScroll) * aRate));
				aSeconds += Time.deltaTime;
				yield return null;
			}
		}
		// Only the move that is still current snaps to the exact target and clears the auto-move
		// flag.
		if(mIsAutoMove && iCount == mAutoMoveCount) {
			SetScale(iScale);
			SetScroll(iScroll);
			mIsAutoMove = false;
		}
		yield return null;
	}
}
