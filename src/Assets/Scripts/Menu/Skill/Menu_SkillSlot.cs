/*
 * Drag-and-drop editor for the player's active skill slots. Awake builds one draggable per active
 * skill and places each on its home locator. BringIn sets up each slot and moves every skill the
 * player has equipped into its slot. Tapping a skill selects it and refreshes both this menu and
 * the bound Menu_Skill, whose panel reads that selection. Unlock requests and unlock dialog
 * results go through Menu_Skill, so BindSkillMenu must be called before booting.
 */
using UnityEngine;

public class Menu_SkillSlot : ELEZ_Menu {
	
	public SpriteText Message;
	
	public UI_SkillSlotContainer[] SkillSlots;
	
	public UI_DraggableHomeContainer[] SkillLocators;
	
	private Menu_Skill mSkillMenu;
	private UI_DraggableSkill[] mSkills;
	private Skill mSelectedSkill;
	
	/// <summary>
	/// Menu_Skill calls this before booting the slot menu; UpdateStatus and Terminate both use the
	/// bound menu.
	/// </summary>
	public void BindSkillMenu(Menu_Skill iMenu) {
		mSkillMenu = iMenu;
	}
	
	public Skill GetSelectedSkill() {
		return mSelectedSkill;
	}
	
	/// <summary>
	/// Every draggable gets the same selected ID, with 0 when nothing is selected, before
	/// Menu_Skill redraws its panel.
	/// </summary>
	public void UpdateStatus() {
		// スキルを選択状態へ
		foreach (UI_DraggableSkill aSkill in mSkills) {
			aSkill.SelectSkill(mSelectedSkill != null ? mSelectedSkill.ID : 0);
			aSkill.UpdateStatus();
		}
		
		// スキルメニューのステータスをアップデート
		mSkillMenu.UpdateStatus();
	}
	
	public override bool OnButtonPressed(ELEZ_ButtonAction iButton) {
		
		if (SceneManager.IsChangeScene()) {
			return false;
		}
		
		if (!IsEnable()) {
			return false;
		}
		
		if (iButton is UI_Soul) {
			UI_Manager.BootMenu(gameObject, "Menu_Store");
			return true;
		}
		
		if (iButton.IsParameter<Skill>()) {
			mSelectedSkill = iButton.GetParameter<Skill>();
			UpdateStatus();
			return true;
		}
		
		if (iButton.name == "Unlock") {
			mSkillMenu.TryUnlockSkill(gameObject, mSelectedSkill);
			return true;
		}
		
		return base.OnButtonPressed(iButton);
	}
	
	/// <summary>
	/// The selection is cleared before Menu_Skill refreshes, so its panel falls back to its own
	/// selection.
	/// </summary>
	public override void Terminate() {
		base.Terminate();
		mSelectedSkill = null;
		
		// スキルのステータスを更新
		mSkillMenu.UpdateStatus();
	}
	
	// ↓ UnityEventHandler
	protected override void Awake() {
		base.Awake();
		mSkillMenu = null;
		mSelectedSkill = null;
		
		// スキル群作成
		Skill[] aSkillArray = Skills.GetActiveSkills();
		// One draggable per active skill, matched by index to SkillLocators; the locator array
		// needs at least as many entries as there are skills.
		mSkills = new UI_DraggableSkill[aSkillArray.Length];
		for (int aIndex = 0; aIndex < mSkills.Length; ++aIndex) {
			mSkills[aIndex] = UI_Manager.CreateUI<UI_DraggableSkill>("UI_DraggableSkill");
			mSkills[aIndex].SetUp(aSkillArray[aIndex]);
			
			// ホーム位置に配置
			mSkills[aIndex].SetHome(SkillLocators[aIndex]);
			// Dropping the draggable onto its home places it there, and the locator is bound back
			// to it.
			mSkills[aIndex].OnDropped(SkillLocators[aIndex]);
			SkillLocators[aIndex].BindDraggable(mSkills[aIndex]);
		}
	}
	
	protected override void BringIn(GameObject iResumeObject) {
		base.BringIn(iResumeObject);
		
		Message.Text = GameStrings.GetString("Menu_SkillSlot_Message");
		
		// The selection resets each time the menu opens.
		mSelectedSkill = null;
		
		// スロットを設定
		for (int aSlotIndex = 0;
			aSlotIndex < Player.SKILL_SLOT_MAX; ++aSlotIndex) {
			// Each slot is set up with its index so it corresponds to one of the player's skill
			// IDs.
			SkillSlots[aSlotIndex].SetUp(aSlotIndex);
		}
		
		// スキルをスロットに装着
		Skill[] aSkillArray = Skills.GetActiveSkills();
		Player aPlayer = Player.GetMyself();
		for (int aIndex = 0; aIndex < mSkills.Length; ++aIndex) {
			mSkills[aIndex].SetUp(aSkillArray[aIndex]);
			
			// スロットにスキルをセットされているなら動かして装着させる
			for (int aSlot = 0; aSlot < Player.SKILL_SLOT_MAX; ++aSlot) {
				if (aPlayer.GetSkillID(aSlot) == aSkillArray[aIndex].ID) {
					UI_DraggableSkill aSlotted = SkillSlots[aSlot].GetDraggableAs<UI_DraggableSkill>();
					
					// The skill is moved only if the slot does not already hold it, and the drop
					// sound is muted during this placement.
					if (aSlotted == null || aSlotted.GetSkill().ID != aSkillArray[aIndex].ID) {
						SkillSlots[aSlot].SetDroppedSound(false);
						mSkills[aIndex].OnDropped(SkillSlots[aSlot]);
						SkillSlots[aSlot].SetDroppedSound(true);
					}
					
					// Each skill goes into the first slot holding its ID, and the inner loop stops
					// there.
					break;
				}
			}
		}
		
		UpdateStatus();
	}
	
	/// <summary>
	/// Unlock dialogs opened from this menu resume here; their results are handed to Menu_Skill,
	/// which spends the soul and refreshes both menus.
	/// </summary>
	private void OnDialogFinish(ELEZ_Dialog iDialog) {
		Dialog_UnlockSkill aDialog = iDialog as Dialog_UnlockSkill;
		if (aDialog != null) {
			mSkillMenu.OnDialogFinish(aDialog);
		}
	}
}
