/*
 * Shows the local player's soul count with culture-specific grouping and no decimals. It refreshes
 * every frame when IsAutoUpdate is set, and otherwise only when UpdateStatus is called.
 */
using UnityEngine;

public class UI_Soul : ELEZ_ButtonGroup {
	//----- params -----

	public bool IsAutoUpdate;
	public SpriteText Value;

	//----- field -----

	private int mCurrentSoul;

	//----- accessor -----

	public void UpdateStatus() {
		mCurrentSoul = Player.GetMyself().GetSoul();
		Value.Text = string.Format("{0:N0}", mCurrentSoul);
	}

	//----- callback -----

	protected override void Update() {
		base.Update();
		if(IsAutoUpdate) {
			UpdateStatus();
		}
	}
}
