/*
 * Sets up one stage entry. It loads the stage's image resource with its renderers hidden, prepares
 * the locator's stage-select tween, and lets the locator be moved under another transform.
 */
using UnityEngine;

public class UI_Stage : ELEZ_ButtonGroup {
	//----- params -----

	public UI_Resource Image;
	public UI_Resource Label;
	public Transform Locator;

	//----- field -----

	private Transform mParent;

	//----- accessor -----

	public void SetUp(int iStageID) {
		SetUp();
		Locator.GetComponent<UITween_StageSelect>().SetUp();
		Image.SetResource(iStageID);
		// The image renderers are disabled after loading, so the image stays hidden until
		// something enables them.
		var aRenderers = Image.GetComponentsInChildren<Renderer>();
		foreach(var aRenderer in aRenderers) {
			aRenderer.enabled = false;
		}
		ChangeParent(null);
	}
	public void ChangeParent(Transform iParent) {
		// Passing null puts the locator back under this object's own transform.
		if(iParent == null) {
			mParent = transform;
		}
		else {
			mParent = iParent;
		}
		Locator.parent = mParent;
	}

	//----- callback -----

	protected override void Awake() {
		base.Awake();
		mParent = null;
	}
}
