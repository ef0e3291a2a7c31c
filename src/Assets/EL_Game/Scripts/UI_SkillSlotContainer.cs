/*
 * Acts as a drop target bound to one skill slot of the local player. Dropping a skill draggable
 * writes that skill into the slot, and removing the draggable sets the slot's skill ID to 0.
 */
using UnityEngine;

public class UI_SkillSlotContainer : UI_DraggableContainer {
	//----- field -----

	private int mSlot;
	private bool mIsDroppedSound;

	//----- method -----

	public void SetUp(int iSlot) {
		mSlot = iSlot;
	}
	public void SetDroppedSound(bool iIs) {
		mIsDroppedSound = iIs;
	}
	public bool IsDroppedSound() {
		return mIsDroppedSound;
	}

	//----- override -----

	public override void OnRemove() {
		base.OnRemove();
		Player.GetMyself().SetSkillID(mSlot, 0);
	}
	public override void OnDropped(UI_Draggable iDraggable) {
		base.OnDropped(iDraggable);
		var aDraggable = GetDraggableAs<UI_DraggableSkill>();
		if(aDraggable != null) {
			Player.GetMyself().SetSkill(mSlot, aDraggable.GetSkill());
			// The sound plays only when the dropped draggable is a skill and the flag is on; the
			// flag defaults to true.
			if(IsDroppedSound()) {
				SoundManager.Play(SE.OK16);
			}
		}
	}

	//----- callback -----

	protected override void Awake() {
		base.Awake();
		// -1 means no slot until SetUp assigns one.
		mSlot = - 1;
		mIsDroppedSound = true;
	}
}
