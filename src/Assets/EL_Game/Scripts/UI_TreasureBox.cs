/*
 * Plays a treasure reveal with iTween: the box grows by 20% and fades out while the treasure fades
 * in, over one second or 0.01 s when skipped. SetUp resets the closed state, and Open runs only
 * once per SetUp. OpenAndWait yields until the treasure fade completes. The update and complete
 * callbacks are looked up by method name on this GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_TreasureBox : MonoBehaviour {
	//----- params -----

	public UI_Resource Treasure;
	public UI_Resource TreasureBox;
	public Vector3 TreasureBoxScale = Vector3.one;

	//----- field -----

	private bool mIsOpened;
	private bool mIsAnimation;

	//----- method -----

	public void SetUp() {
		mIsOpened = false;
		mIsAnimation = false;
		Treasure.SetAlpha(0.0f);
		Treasure.gameObject.SetActiveRecursively(false);
		// The box is optional; without it only the treasure fade runs.
		if(TreasureBox != null) {
			TreasureBox.SetAlpha(1.0f);
			TreasureBox.transform.localScale = TreasureBoxScale;
			TreasureBox.gameObject.SetActiveRecursively(true);
		}
	}
	public YieldInstruction OpenAndWait() {
		return StartCoroutine(OpenAndWaitProcess());
	}

	//----- private -----

	public void Open(bool iSkip) {
		if(mIsOpened) {
			return;
		}

		if(TreasureBox != null) {
			var aScale = TreasureBoxScale;
			// Only x and y grow; z keeps its set value.
			aScale.x *= 1.2f;
			aScale.y *= 1.2f;
			Hashtable aParams = iTween.Hash();
			aParams.Add("scale", aScale);
			aParams.Add("time", iSkip ? 0.01f : 1.0f);
			aParams.Add("easetype", iTween.EaseType.linear);
			iTween.ScaleTo(TreasureBox.gameObject, aParams);

			aParams = iTween.Hash();
			aParams.Add("from", 1.0f);
			aParams.Add("to", 0.0f);
			aParams.Add("time", iSkip ? 0.01f : 1.0f);
			aParams.Add("easetype", iTween.EaseType.linear);
			aParams.Add("onupdate", "OnUpdateTreasureBoxAlpha");
			iTween.ValueTo(gameObject, aParams);
		}

		Treasure.gameObject.SetActiveRecursively(true);

		Hashtable aParams2 = iTween.Hash();
		aParams2.Add("from", 0.0f);
		aParams2.Add("to", 1.0f);
		aParams2.Add("time", iSkip ? 0.01f : 1.0f);
		aParams2.Add("easetype", iTween.EaseType.linear);
		aParams2.Add("onupdate", "OnUpdateTreasureAlpha");
		// Completion of the treasure fade hides the box and clears the animation flag that
		// OpenAndWait polls.
		aParams2.Add("oncomplete", "OnCompleteAnimation");
		iTween.ValueTo(gameObject, aParams2);

		mIsOpened = true;
		// When skipped, the flag is false at once, but OnCompleteAnimation still hides the box
		// when the short tween ends.
		mIsAnimation = !iSkip;
	}

	private IEnumerator OpenAndWaitProcess() {
		Open(false);
		// If the box was already open, Open returns early and the flag keeps its earlier value;
		// after a finished open that is false, so the wait ends at once.
		while(mIsAnimation) {
			yield return null;
		}
	}

	private void OnUpdateTreasureBoxAlpha(float iAlpha) {
		TreasureBox.SetAlpha(iAlpha);
	}
	private void OnUpdateTreasureAlpha(float iAlpha) {
		Treasure.SetAlpha(iAlpha);
	}
	private void OnCompleteAnimation() {
		if(TreasureBox != null) {
			TreasureBox.gameObject.SetActiveRecursively(false);
		}
		mIsAnimation = false;
	}
}
