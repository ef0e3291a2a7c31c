/*
 * Shows the skill in one player slot: an icon chosen by skill ID, and a background ring gauge set
 * every frame from the unit's recast rate. Start caches the UV rects of both gauges' UIButton
 * components and then destroys those components, so later SetUV calls rely on the cached rects.
 */
using UnityEngine;

public class UI_Skill : ELEZ_ButtonGroup {
	//----- field -----

	public UI_Resource Icon;
	public UI_RingGauge Gauge;
	public UI_RingGauge GaugeBG;
	private int mSlot;
	private Rect mUV;
	private Rect mBGUV;

	//----- accessor -----

	public void SetSkill(int iSlot) {
		// mSlot starts at 0 in Awake, so calling SetSkill(0) first does not trigger UpdateStatus.
		if(mSlot == iSlot) {
			return;
		}
		mSlot = iSlot;
		UpdateStatus();
	}
	public void UpdateStatus() {
		var aPlayer = BattleManager.GetPlayer();
		var aSkill = aPlayer != null ? aPlayer.GetUnit().GetPlayer().GetSkill(mSlot) : null;
		// With no player or an empty slot, the icon resource is set to 0.
		Icon.SetResource(aSkill != null ? aSkill.ID : 0);
		GaugeBG.SetUV(mBGUV);
	}

	//----- callback -----

	protected override void Awake() {
		base.Awake();
		mSlot = 0;
	}
	void Start() {
		var aButton = Gauge.GetComponent<UIButton>();
		mUV = aButton.GetUVs();
		Destroy(aButton);
		aButton = GaugeBG.GetComponent<UIButton>();
		mBGUV = aButton.GetUVs();
		Destroy(aButton);
		Gauge.SetUV(mUV);
		Gauge.SetValue(1f);
	}
	protected override void Update() {
		base.Update();
		var aPlayer = BattleManager.GetPlayer();
		if(aPlayer == null) {
			return;
		}
		var aUnit = aPlayer.GetUnit();
		if(aUnit == null) {
			return;
		}
		GaugeBG.SetValue(aUnit.GetRecastRate(mSlot));
	}
}
