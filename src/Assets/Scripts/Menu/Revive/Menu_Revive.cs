/*
 * Asks whether to spend soul to revive after a defeat. BringIn works out the cost from the current
 * level and shows it with the souls and items gained so far. Yes deducts the cost only when the
 * player holds enough, and otherwise shows a shortage dialog. The choice is stored and acted on
 * only after termination finishes: revive or lose. Tapping the soul display opens the store.
 */
using UnityEngine;

public class Menu_Revive : ELEZ_Menu {
	
	public Transform SoulLocator;
	public SpriteText Message;
	
	private UI_Soul mSoulUI;
	private int mNecessarySoul;
	private bool mIsRevive;
	
	public override bool OnButtonPressed(ELEZ_ButtonAction iButton) {
		
		if (SceneManager.IsChangeScene()) {
			return false;
		}
		
		if (!IsEnable()) {
			return false;
		}
		
		// The soul display is itself a button; pressing it opens the store and resumes this menu
		// afterwards.
		if (iButton is UI_Soul) {
			UI_Manager.BootMenu(gameObject, "Menu_Store");
			return true;
		}
		
		if (iButton.name == "Yes") {
			if (mNecessarySoul > Player.GetMyself().GetSoul()) {
				string aMessage = GameStrings.GetString("Revive_SoulShortage");
				UI_Manager.BootCommonDialogOK(gameObject, aMessage);
				
			} else {
				// The soul is deducted before Terminate, so BattleManager.Revive runs only after
				// payment.
				Player.GetMyself().AddSoul(- mNecessarySoul);
				mIsRevive = true;
				Terminate();
			}
			
			return true;
		}
		
		if (iButton.name == "No") {
			mIsRevive = false;
			Terminate();
			return true;
		}
		
		return base.OnButtonPressed(iButton);
	}
	
	/// <summary>
	/// The battle resumes or ends only once the menu has fully closed.
	/// </summary>
	protected override void OnTerminateFinish() {
		
		if (mIsRevive) {
			BattleManager.Revive();
		} else {
			BattleManager.Lose();
		}
		
		base.OnTerminateFinish();
	}
	
	// ↓ UnityEventHandler
	protected override void Awake() {
		base.Awake();
		
		mSoulUI = UI_Manager.CreateUI<UI_Soul>(SoulLocator, "UI_Soul");
		mNecessarySoul = 0;
		mIsRevive = false;
		
		mSoulUI.SetUp();
	}
	
	protected override void BringIn(GameObject iResumeObject) {
		base.BringIn(iResumeObject);
		
		mIsRevive = false;
		
		Stage aStage = Stages.GetCurrentStage();
		Stage.Level aLevel = aStage.GetCurrentLevel();
		
		// The cost is 80% of the level's soul, truncated; for example, 125 gives 100.
		mNecessarySoul = (int)(aLevel.Soul * 0.8f);
		
		BattleResult aResult = BattleManager.GetResult();
		
		Message.Text = GameStrings.GetString
			("Revive_Question", aResult.GetSoul(), aResult.GetDropItemTotal(), mNecessarySoul);
		
		UpdateStatus();
	}
	
	private void UpdateStatus() {
		mSoulUI.UpdateStatus();
	}
}
