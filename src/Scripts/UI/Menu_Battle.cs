/*
 * Drives the battle HUD. Setters switch individual controls on and off, and UpdateStatus refreshes
 * the layout, HP gauges, damage-alert strength, the first two skill slots, and the soul and item
 * counts. BringIn shows only the potion slots whose potion the player carries. Update pulses the
 * damage overlay using the parameters set by UpdateStatus. Buttons request skills and attacks from
 * the player or open the pause menu, and closing that menu resumes the battle.
 */
using System.Collections.Generic;
using UnityEngine;

//! バトルメニュー
public class Menu_Battle : ELEZ_Menu
{
	const string MENU_NAME_PAUSE = "Menu_Pause";

	public Transform TopLocator;
	public UI_VirtualStick MoveStick;
	public UI_VirtualStick FireStick;
	public GameObject Attack;
	public ELEZ_Gauge HPGauge_Blue;
	public ELEZ_Gauge HPGauge_Yellow;
	public ELEZ_Gauge HPGauge_Red;
	public SpriteText SoulValue;
	public SpriteText ItemCount;
	public SpriteText EnemyCurrent;
	public SpriteText EnemyTotal;
	public GameObject[] PorsionUIs;
	public UI_Skill[] Skills;

	public Transform SoulIcon;
	public Transform ItemIcon;

	public UI_Color DamageAlert;

	public GameObject Pause;
	public GameObject EnemyCount;

	//! 内部処理変数
	bool mIsPause;
	float mDamageAlertAlpha;
	float mDamageAlertCycle;
	float mDamageAlertSeconds;

	//! コンポーネント設定処理
	public void SetPause( bool iIs ) { TutorialManager.SetButtons(Pause,iIs); }
	public void SetEnemyCount( bool iIs ) { EnemyCount.SetActiveRecursively(iIs); }
	public void SetAttack ( bool iIs ) { TutorialManager.SetButtons(Attack,iIs); }
	public void SetSkill ( int iSlot, bool iIs ) { TutorialManager.SetButtons(Skills[iSlot],iIs); }
	public void SetAttackStick ( bool iIs ) { FireStick.SetEnabled(iIs); }
	public void SetMoveStick ( bool iIs ) { MoveStick.SetEnabled(iIs); }
	public void SetIsPause ( bool iIs ) { mIsPause = iIs; }

	//! ステータスの更新
	public void UpdateStatus ()
	{
		// 画面端に配置する
		Vector3 aTopPosition = Vector3.zero;
		// Pins the top locator to half the base screen height. When Game.IsReleaseAd() is false,
		// the ad view height is also subtracted.
		aTopPosition.y = UI_Manager.BASED_RESOLUTION.y*0.5f - ( Game.IsReleaseAd() ? 0.0f : UI_Manager.AD_VIEW_SIZE.y );
		aTopPosition.x = TopLocator.localPosition.x;
		TopLocator.localPosition = aTopPosition;

		// With auto-aim on, the Attack button replaces the fire stick.
		FireStick.gameObject.SetActiveRecursively(!Game.IsAutoAim());
		Attack.SetActiveRecursively(Game.IsAutoAim());

		// 体力ゲージのセットアップ
		PlayerController aPlayer = BattleManager.GetPlayer();
		UnitPlayer aUnit = null;
		float aHP = 0.0f;
		if ( aPlayer != null ) {
			aUnit = aPlayer.GetUnit();
			// Stays 0 when there is no player, which hides every gauge below.
			aHP = aUnit.GetHP()/aUnit.GetMaxHP();
		}
		HPGauge_Blue.SetValue(aHP);HPGauge_Yellow.SetValue(aHP);HPGauge_Red.SetValue(aHP);
		// All three gauges get the same value and differ only in visibility. At 0.5, Blue is
		// hidden while Yellow and Red show, and at 0 all three are hidden.
		HPGauge_Blue.gameObject.SetActiveRecursively(aHP>0.6f);
		HPGauge_Yellow.gameObject.SetActiveRecursively(aHP>0.3f);
		HPGauge_Red.gameObject.SetActiveRecursively(aHP>0.0f);

		// Lower HP gives a stronger, faster pulse. Full HP gives alpha 0 and a 2.0 s cycle, 0.5
		// gives 0.1 and 1.4 s, and 0 gives 0.2 and 0.8 s.
		mDamageAlertAlpha = 0.2f + -0.2f*aHP;
		mDamageAlertCycle = 0.8f + 1.2f*aHP;

		// Only the first two skill slots are refreshed, so Skills needs at least two entries.
		for ( int i = 0; i < 2; ++i ) {
			Skills[i].SetSkill(i);
			Skills[i].UpdateStatus();
		}

		BattleResult aResult = BattleManager.GetResult();
		SoulValue.Text = aResult.GetSoul().ToString();
		ItemCount.Text = aResult.GetDropItemTotal().ToString();
	}

	//! 起動時のシーケンス
	protected override void BringIn ( GameObject iResumeObject )
	{
		base.BringIn(iResumeObject);

		Porsion[] aPorsions = Porsions.GetPorsions();
		List<Porsion> aMyPorsions = BattleManager.GetPorsions();

		for ( int I = 0; I < PorsionUIs.Length; ++I ) {
			PorsionUIs[I].SetActiveRecursively(false);
			if ( aMyPorsions == null ) continue;
			Porsion aPorsion = aPorsions[I];
			foreach ( Porsion aMyPorsion in aMyPorsions ) {
				if ( aMyPorsion.ID != aPorsion.ID ) continue;
				PorsionUIs[I].SetActiveRecursively(true);
				break;
			}
		}
	}

	//! コンポーネント用処理
	protected override void OnDismissFinish( ELEZ_Menu iMenu )
	{
		base.OnDismissFinish(iMenu);

		switch ( iMenu.name ) {
		case MENU_NAME_PAUSE: BattleManager.Resume(); break;
		}
	}

	//! Unity Function
	protected override void Awake()
	{
		base.Awake();
		mIsPause = true;
		mDamageAlertAlpha = 0.0f;
		mDamageAlertCycle = 1.0f;
		mDamageAlertSeconds = 0.0f;
	}

	//! Unity Function
	private void Update ()
	{
		// The alpha is the maximum scaled by (cos+1)/2. It is full at the start of each cycle and
		// zero at the halfway point.
		float aCos = Mathf.Cos(2.0f*Mathf.PI*(mDamageAlertSeconds/mDamageAlertCycle));
		DamageAlert.SetAlpha(mDamageAlertAlpha*(((aCos+1.0f)*0.5f)));
		mDamageAlertSeconds += BattleManager.GetDeltaTime();
		// Wraps the timer back into the cycle. Subtracting instead of resetting to zero keeps the
		// phase continuous.
		while ( mDamageAlertSeconds > mDamageAlertCycle ) {
			mDamageAlertSeconds -= mDamageAlertCycle;
		}
	}

	#region Button処理群
	public override bool OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if ( SceneManager.IsChangeScene() ) return false;
		if ( IsEnable() == false ) return false;

		string aSkillID = GetValueFromPrefix(iButton.name,"Skill_");
		if ( aSkillID != null ) {
			// The text after the "Skill_" prefix must parse as an integer skill ID.
			int aID = int.Parse(aSkillID);
			PlayerController aPlayer = BattleManager.GetPlayer();
			aPlayer.RequestSkill(aID);
			return true;
		} else if ( iButton.name == "Pause" ) {
			PauseProcess();
			return true;
		} else if ( iButton.name == "Attack" ) {
			if ( BattleManager.IsBattle() ) {
				BattleManager.GetPlayer().RequestAttack();
			}
			return true;
		}

		return base.OnButtonPressed(iButton);
	}

	/// <summary>
	/// Left empty so that back does nothing. Escape opens the pause menu through OnEscape instead.
	/// </summary>
	protected override void OnBack ()
	{
	}

	protected override bool OnEscape ()
	{
		PauseProcess();
		return true;
	}

	void PauseProcess ()
	{
		// When pausing is allowed, the battle is paused and the pause menu opens. OnDismissFinish
		// resumes the battle when that menu closes.
		if ( mIsPause ) {
			BattleManager.Pause();
			UI_Manager.BootChildMenu(this, MENU_NAME_PAUSE);
		}
	}

	#endregion
	#region Soul/Item UIパーツ

	public void SoulEffect ()
	{
		UI_Manager.CreateUI<Transform>(SoulIcon,"UI_BattleSoul");
	}

	public void ItemEffect ()
	{
		UI_Manager.CreateUI<Transform>(ItemIcon,"UI_BattleTreasureChest");
	}

	#endregion
}
