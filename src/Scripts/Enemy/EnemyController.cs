using UnityEngine;

/// <summary>
/// æ•µ
/// </summary>
[RequireComponent(typeof(EL_ObjectLinker))]
public class EnemyController : UnitController
{
	/// <summary>åŽç©«ç‰©ã‹ã©ã†ã‹</summary>
	private bool mIsSummoned;

	/// <summary>ãƒ¢ãƒ‡ãƒ«</summary>
	private Transform mModel;

	/// <summary>ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³</summary>
	private NavMeshAgent mAgent;

	/// <summary>ãƒ¦ãƒ‹ãƒƒãƒˆ</summary>
	private UnitEnemy mUnit;

	/// <summary>HPã‚²ãƒ¼ã‚¸è¡¨ç¤ºãƒ•ãƒ©ã‚°</summary>
	private bool mIsGauge;

	/// <summary>HPã‚²ãƒ¼ã‚¸</summary>
	private GameObject mHPGauge;

	/// <summary>æ•µãƒ’ãƒ³ãƒˆã‚¢ã‚¤ã‚³ãƒ³</summary>
	private GameObject mGuideIcon;

	/// <summary>ã‚²ãƒ¼ã‚¸ã‚’è¡¨ç¤ºã—ã¦ã„ã‚‹æ™‚é–“</summary>
	private float mGaugeSeconds;

	/// <summary>æŽ¥è§¦æ”»æ’ƒã™ã‚‹ã‹ã©ã†ã‹</summary>
	private bool mIsContactAttack;

	/// <summary>ã‚»ãƒƒãƒˆã‚¢ãƒƒãƒ—</summary>
	public void SetUp(Enemy iEnemy, Transform iGauge, Transform iGuideIcon)
	{
		//ãƒ¦ãƒ‹ãƒƒãƒˆè¨­å®š
		mUnit = new UnitEnemy(iEnemy, iGauge, iGuideIcon);
		SetUp(mUnit, Game.GetLayerMask(Game.Layer.GROUND, Game.Layer.GROUND_ENEMY));

		//ã‚²ãƒ¼ã‚¸è¨­å®š
		mIsGauge = false;
		mHPGauge = iGauge.gameObject;
		mGuideIcon = iGuideIcon.gameObject;
		mHPGauge.SetActiveRecursively(mIsGauge);
		mGaugeSeconds = 0;

		//ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³OFF
		mAgent.enabled = false;
		mAgent.angularSpeed = DEFAULT_TURN_SPEED;

		//ãƒ¢ãƒ¼ã‚·ãƒ§ãƒ³è¨­å®š
		GetMotion().SetUp(mModel.GetComponentInChildren<Animation>());

		//ãƒ¦ãƒ‹ãƒƒãƒˆè¨­å®š
		mUnit.SetUp(this);
		mUnit.ChangeState<UnitState>(UnitState.IDLE);
	}

	/// <summary>ãƒ¦ãƒ‹ãƒƒãƒˆå–å¾—</summary>
	public UnitEnemy GetUnit()
	{
		return mUnit;
	}

	/// <summary>ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³å–å¾—</summary>
	public NavMeshAgent GetAgent()
	{
		return mAgent;
	}

	/// <summary>ãƒ€ãƒ¡ãƒ¼ã‚¸ã‚’å—ã‘ãŸæ™‚ï¼ˆãƒ€ãƒ¡ãƒ¼ã‚¸è¨ˆç®—æ¸ˆã¿ï¼‰</summary>
	public override bool OnDamage(out float oDamage, IAttack iAttack)
	{
		bool aIsDamage = base.OnDamage(out oDamage, iAttack);
		if (aIsDamage)
		{
			ShowGauge(3);
		}

		//ã‚¹ãƒ†ãƒ¼ã‚¿ã‚¹æ›´æ–°
		mUnit.UpdateStatus();

		return aIsDamage;
	}

	/// <summary>æŽ¥è§¦æ”»æ’ƒåˆ¤å®šæœ‰åŠ¹ã‹ã†ã‹è¨­å®š</summary>
	public void SetContactAttack(bool iIs)
	{
		mIsContactAttack = iIs;
	}

	/// <summary>HPã‚²ãƒ¼ã‚¸è¡¨ç¤ºã®æœ‰åŠ¹ã‚’è¨­å®š</summary>
	public void SetHPGauge(bool iIs)
	{
		mIsGauge = iIs;
	}

	/// <summary>èµ·å‹•åˆºæ¿€</summary>
	protected override void Awake()
	{
		base.Awake();

		//ãƒ¢ãƒ‡ãƒ«ç”Ÿæˆ
		mModel = GetComponent<EL_ObjectLinker>().Create();

		//ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³è¨­å®š
		mAgent = GetComponent<NavMeshAgent>();

		//å¤‰æ•°åˆæœŸåŒ–
		mUnit = null;
		mIsGauge = false;
		mHPGauge = null;
		mGuideIcon = null;
		mGaugeSeconds = 0;
		mIsContactAttack = true;

		//ã‚¢ãƒ‹ãƒ¡ãƒ¼ã‚·ãƒ§ãƒ³åˆ¶å¾¡åœæ­¢
		SetMoveControl(false);
	}

	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	protected override void Update()
	{
		//ã‚¹ãƒˆãƒƒãƒ—åˆ¶å¾¡ä¸­
		if (BattleManager.IsPause()) return;

		//åŽç©«ç‰©ã˜ã‚ƒãªã ã£ãŸã‚‰ AIå‡¦ç†
		if (!mUnit.IsSummoned())
		{
			//ã‚¿ãƒ¼ã‚²ãƒƒãƒˆã«å‘ã‹ã£ã¦ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³è¨­å®šå¤‰æ›´
			PlayerController aPlayerController = BattleManager.GetPlayer();
			if (!IsHitStop())
			{
				if (!mUnit.IsDead() && BattleManager.IsBattle() && GetUnit().IsAI() && aPlayerController != null)
				{
					if (mAgent.enabled)
					{
						mAgent.SetDestination(aPlayerController.transform.position);
					}
					if (!mIsContactAttack)
					{
						GetUnit().ChangeState<UnitState>(UnitState.IDLE);
					}
				}
			}
			else if (mAgent.enabled)
			{
				mAgent.Stop();
			}
		}

		//è¡çªã«ã‚ˆã£ã¦ç”Ÿã˜ãŸåŠ›ã§æ­£ã—ãå‹•ä½œã—ãªããªã‚‹ã®ã§ã‚­ãƒ£ãƒ³ã‚»ãƒ«
		if (mAgent.enabled)
		{
			GetRigidbody().velocity = Vector3.zero;
		}

		//ã‚²ãƒ¼ã‚¸è¡¨ç¤ºåˆ¶å¾¡
		mHPGauge.SetActiveRecursively(mIsGauge && mGaugeSeconds > 0);
		mGuideIcon.SetActiveRecursively(!mIsGauge);

		//è¡¨ç¤ºæ™‚é–“æ›´æ–°
		mGaugeSeconds = Mathf.Max(mGaugeSeconds - BattleManager.GetDeltaTime(), 0);

		//åŸºåº•å‡¦ç†
		base.Update();
	}

	/// <summary>ç ´æ£„æ™‚åˆºæ¿€</summary>
	void OnDestroy()
	{
		EnemyManager aManager = BattleManager.GetEnemyManager();
		if (aManager != null)
		{
			aManager.RemoveEnemy(this);
		}

		if (mHPGauge != null)
		{
			Destroy(mHPGauge);
			mHPGauge = null;
		}

		if (mGuideIcon != null)
		{
			Destroy(mGuideIcon);
			mGuideIcon = null;
		}
	}

	/// <summary>HPã‚²ãƒ¼ã‚¸è¡¨ç¤ºåˆ¶å¾¡</summary>
	private void ShowGauge(float iSeconds)
	{
		mGaugeSeconds = Mathf.Max(iSeconds, mGaugeSeconds);
		mHPGauge.gameObject.SetActiveRecursively(true);
	}
}
