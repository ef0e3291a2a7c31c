/*
 * Skill tree screen. Selecting a tree node shows its name, its description and the cost of its
 * next level. Unlock checks prerequisites and soul, then opens a confirmation dialog whose result
 * spends the soul and raises the level. While the slot menu is open, input is forwarded to it and
 * the tree is disabled; Update re-enables the tree once the slot menu stops booting. When an
 * unlock raises the player's highest class, the symbol change waits until no slot menu is open,
 * then a coroutine shrinks the tree, swaps the symbol and announces the change.
 */
using UnityEngine;
using System.Collections;

public class Menu_Skill : ELEZ_Menu {
	
	public Transform TopLocator;
	public Transform SoulLocator;
	public UI_SkillTree SkillTreeUI;
	public UI_ClassSymbol ClassSymbolUI;
	public SpriteText PinchMessage;
	public GameObject[] LearningFrames;
	public SpriteText LearningRate;
	public SpriteText Name;
	public SpriteText Description;
	public SpriteText Soul;
	public GameObject Unlock;
	public UI_Resource[] SkillSlots;
	public GameObject Back;
	public GameObject Slots;
	
	private UI_Soul mSoulUI;
	private Skill mSelectedSkill;
	private Menu_SkillSlot mSlotMenu;
	private bool mIsClassChange;
	
	public void SetBack(bool iIs) {
		// TutorialManagerにポインティング処理を委譲
		TutorialManager.SetButtons(Back, iIs);
	}
	
	public void SetStore(bool iIs) {
		TutorialManager.SetButtons(mSoulUI, iIs);
	}
	
	public void SetSlots(bool iIs) {
		TutorialManager.SetButtons(Slots, iIs);
	}
	
	public void SetUnlock(bool iIs) {
		TutorialManager.SetButtons(Unlock, iIs);
	}
	
	public Skill GetSelectedSkill() {
		return mSelectedSkill;
	}
	
	public override void SetEnable(bool iEnable) {
		base.SetEnable(iEnable);
		SkillTreeUI.SetEnabled(iEnable);
	}
	
	public void UpdateStatus() {
		// 上のボタンの位置を調整
		Vector3 aTopPosition = Vector3.zero;
		// The top buttons sit at half the base resolution height, lowered by the ad view height
		// unless ads are released; their x position is kept.
		aTopPosition.y = UI_Manager.BASED_RESOLUTION.y * 0.5f
			- (Game.IsReleaseAd() ? 0.0f : UI_Manager.AD_VIEW_SIZE.y);
		aTopPosition.x = TopLocator.localPosition.x;
		TopLocator.localPosition = aTopPosition;
		
		// 習得率周
		for (int aIndex = 0; aIndex < LearningFrames.Length; ++aIndex) {
			// Only the frame whose index equals the language's enum value is shown.
			bool aIs = aIndex == (int)Localize.GetLanguage();
			LearningFrames[aIndex].SetActiveRecursively(aIs);
		}
		
		Skill aSelected = mSelectedSkill;
		string aMessage = GameStrings.GetString("Skill_NoSelectMessage");
		
		// While the slot menu is open, its selection replaces this menu's own, and no prompt is
		// shown when nothing is selected.
		if (mSlotMenu != null && !mSlotMenu.IsTerminate()) {
			aSelected = mSlotMenu.GetSelectedSkill();
			aMessage = string.Empty;
		}
		
		LearningRate.Text = string.Format("{0}%", (int)(Skills.GetLearningRate() * 100));
		
		if (aSelected == null) {
			Name.Text = string.Empty;
			Description.Text = aMessage;
			Soul.Text = "------";
			Unlock.SetActiveRecursively(false);
			
		} else {
			Skill.Level aCurrent  = aSelected.GetCurrentLevel();
			Skill.Level aNext  = aSelected.GetNextLevel();
			// A skill not yet learned has no current level, so the description falls back to the
			// next level's parameter.
			Skill.Level aLevel = aCurrent != null ? aCurrent : aNext;
			
			Name.Text = aSelected.Name;
			Description.Text = string.Format(aSelected.Description, aLevel.Parameter);
			// With no next level, the cost shows dashes and Unlock is hidden.
			Soul.Text = aNext != null ? string.Format("{0:N0}", aNext.Soul) : "------";
			Unlock.SetActiveRecursively(aNext != null);
		}
		
		Player aPlayer = Player.GetMyself();
		
		SkillSlots[0].SetResource(aPlayer.GetSkillID(0));
		SkillSlots[1].SetResource(aPlayer.GetSkillID(1));
		SkillTreeUI.UpdateStatus();
		
		// クラス変化中はシンボルをいじらせない
		if (!mIsClassChange) {
			ClassSymbolUI.SetSymbol(aPlayer.GetClassMax());
		}
	}
	
	public override bool OnButtonPressed(ELEZ_ButtonAction iButton) {
		
		if (SceneManager.IsChangeScene()) {
			return false;
		}
		
		// 無効なときは何もしない
		if (!IsEnable()) {
			return false;
		}
		
		// 何かメニューが開いているなら
		if (mSlotMenu != null) {
			// While mSlotMenu is set, every press goes to it, including the slot menu's Unlock.
			return mSlotMenu.OnButtonPressed(iButton);
		}
		
		if (iButton is UI_Soul) {
			UI_Manager.BootMenu(gameObject, "Menu_Store");
			return true;
		}
		
		// スキルツリーのスキルが押されたなら
		AZ_SkillTree aSkillTree = iButton as AZ_SkillTree;
		if (aSkillTree != null) {
			AZ_Skill aSkill = aSkillTree.GetCaller() as AZ_Skill;
			
			if (aSkill != null) {
				Skill aSelectedSkill = Skills.GetSkill(aSkill.ID);
				
				if (SelectSkill(aSelectedSkill)) {
					UpdateStatus();
				}
				
				return true;
			}
		}
		
		// スロットが押されたなら
		if (iButton.name == "SkillSlots") {
			// The tree selection is cleared and the tree disabled before the slot menu boots;
			// Update enables it again once the slot menu is gone.
			SelectSkill(null);
			SkillTreeUI.SetEnabled(false);
			
			// スロットメニューを設定して表示
			mSlotMenu = UI_Manager.GetMenu<Menu_SkillSlot>("Menu_SkillSlot", true);
			mSlotMenu.BindSkillMenu(this);
			UI_Manager.BootMenu(null, "Menu_SkillSlot");
			
			return true;
		}
		
		// 開放ボタンが押されたなら
		if (iButton.name == "Unlock") {
			TryUnlockSkill(gameObject, mSelectedSkill);
			return true;
		}
		
		return base.OnButtonPressed(iButton);
	}
	
	/// <summary>
	/// Does nothing for a null skill or one at its last level. The prerequisite check comes before
	/// the soul check. Dialogs resume iResumeObject, so the slot menu can call this method with
	/// itself.
	/// </summary>
	public void TryUnlockSkill(GameObject iResumeObject, Skill iSkill) {
		
		if (iSkill == null) {
			return;
		}
		
		Skill.Level aNext = iSkill.GetNextLevel();
		
		if (aNext == null) {
			return;
		}
		
		if (!SkillTreeUI.IsUnlockable(iSkill.ID)) {
			string aMessage = GameStrings.GetString("Skill_MustPreviousSkill");
			UI_Manager.BootCommonDialogOK(iResumeObject, aMessage);
			
		} else if (aNext.Soul > Player.GetMyself().GetSoul()) {
			string aMessage = GameStrings.GetString("Skill_SoulShortage");
			UI_Manager.BootCommonDialogOK(iResumeObject, aMessage);
			
		} else {
			Dialog_UnlockSkill aDialog = UI_Manager.GetMenu<Dialog_UnlockSkill>
				("Dialog_UnlockSkill", true);
			
			if (aDialog != null && aDialog.SetUp(iSkill)) {
				aDialog.Boot(iResumeObject);
			}
		}
	}
	
	public void OnDialogFinish(ELEZ_Dialog iDialog) {
		
		Dialog_UnlockSkill aDialog = iDialog as Dialog_UnlockSkill;
		
		if (aDialog != null) {
			
			if (aDialog.GetResult() == UI_Manager.DIALOG_YES) {
				Player aPlayer = Player.GetMyself();
				Skill aSelectedSkill = aDialog.GetSkill();
				Skill.Level aNext = aSelectedSkill.GetNextLevel();
				
				// Soul is checked again at confirmation; if it is short at that point, nothing is
				// spent and no level is added.
				if (aNext.Soul <= aPlayer.GetSoul()) {
					aPlayer.AddSoul(-aNext.Soul);
					aSelectedSkill.AddLevel(+1);
					SkillTreeUI.UnlockSkill(aSelectedSkill.ID);
					SoundManager.Play(SE.SYSTEM_METAMORPHOSE);
					
					// 変化したかどうか判定
					Player.Class aClassMax = aPlayer.GetClassMax();
					Skills.CalculateLearningRate();
					mIsClassChange = aPlayer.GetClassMax() != aClassMax;
					
					UpdateStatus();
					
					if (mSlotMenu != null) {
						mSlotMenu.UpdateStatus();
					}
					
					if (aSelectedSkill.Type == SkillType.ACTIVE) {
						UI_Manager.BootCommonDialogOK(gameObject,
							GameStrings.GetString("Dialog_ActiveSkillUnlock_Message"));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns to the main scene without a loading screen, then notifies the tutorial.
	/// </summary>
	protected override void OnBack() {
		SceneManager.RequestSceneNoLoading(Game.Scene.MAIN, false);
		
		// チュートリアル：フィードバック
		TutorialManager.Feedback();
	}
	
	protected override void Awake() {
		base.Awake();
		
		mSoulUI = UI_Manager.CreateUI<UI_Soul>(SoulLocator, "UI_Soul");
		mSelectedSkill = null;
		mSlotMenu = null;
		mIsClassChange = false;
		
		mSoulUI.SetUp();
		
		PinchMessage.Text = GameStrings.GetString("Skill_PinchMessage");
	}
	
	protected override void BringIn(GameObject iResumeObject) {
		base.BringIn(iResumeObject);
		
		SkillTreeUI.SetUp();
		UpdateStatus();
	}
	
	/// <summary>
	/// The class change coroutine starts only when no slot menu is open, and the flag is cleared so
	/// it runs once.
	/// </summary>
	private void Update() {
		
		if (mSlotMenu != null) {
			if (!mSlotMenu.IsBoot()) {
				mSlotMenu = null;
				SkillTreeUI.SetEnabled(true);
			}
			
		} else if (mIsClassChange) {
			StartCoroutine(ChangeSymbolProcess());
			mIsClassChange = false;
		}
	}
	
	private IEnumerator ChangeSymbolProcess() {
		// 元々表示されていたシンボルを消す
		UI_PinchScale aPinchScale = SkillTreeUI.GetComponent<UI_PinchScale>();
		// Shrinks by 0.005 per frame until the scale equals its minimum exactly; a gap of 0.5
		// takes 100 frames.
		float aScaleSpeed = 0.005f;
		while (aPinchScale.GetScale() != aPinchScale.GetScaleMin()) {
			aPinchScale.SetScale(aPinchScale.GetScale() - aScaleSpeed);
			SkillTreeUI.SetScale(aPinchScale.GetScale());
			yield return null;
		}
		
		// シンボルを差し替える
		yield return new WaitForSeconds(1.0f);
		UI_ClassSymbol aSymbolUI = SkillTreeUI.ClassSymbol;
		aSymbolUI.ChangeSymbol(Player.GetMyself().GetClassMax());
		while (aSymbolUI.IsSwitching()) {
			yield return null;
		}
		
		// 変化を告知
		yield return new WaitForSeconds(1.0f);
		UI_Manager.BootCommonDialogOK(gameObject,
			GameStrings.GetString("Dialog_ClassUnlockMessage_Skill"));
	}
	
	/// <summary>
	/// Returns false when the skill is already selected, so callers skip the redraw. A null skill
	/// clears the tree selection with ID 0 and leaves the tree where it is.
	/// </summary>
	private bool SelectSkill(Skill iSkill) {
		
		if (iSkill == mSelectedSkill) {
			return false;
		}
		
		SkillTreeUI.SelectSkill(iSkill != null ? iSkill.ID : 0);
		mSelectedSkill = iSkill;
		
		if (mSelectedSkill != null) {
			SkillTreeUI.MoveTree(mSelectedSkill.ID);
		}
		
		return true;
	}
}
