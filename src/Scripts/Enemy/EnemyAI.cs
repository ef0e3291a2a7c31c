using UnityEngine;

/// <summary>
/// æ•µAIåŸºåº•
/// </summary>
public class EnemyAI : UnitState_Base<UnitEnemy>
{
}

/// <summary>
/// æ•µAIï¼ˆãªã‚“ã‚‚è€ƒãˆãªã„ï¼‰
/// </summary>
public class EnemyAI_Idiot : EnemyAI
{
	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	public override void Update()
	{
		UnitEnemy aThis = GetThis();
		PlayerController aPlayerController = BattleManager.GetPlayer();
		if (aPlayerController == null || aPlayerController.GetUnit().IsDead() || aPlayerController.GetUnit().IsNotTarget() )
		{
			aThis.ChangeState<UnitState>(UnitState.IDLE);
		}
		else
		{
			aThis.ChangeState<UnitState>(UnitState.RUN);
		}
	}
}

/// <summary>
/// æ•µAIï¼ˆæ”»æ’ƒå¯¾è±¡è€ƒãˆã‚‹ï¼‰
/// </summary>
public class EnemyAI_Attack : EnemyAI_Idiot
{
	private EnemyState mAttackState;

	public EnemyAI_Attack(EnemyState iAttackState)
	{
		mAttackState = iAttackState;
	}

	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	public override void Update()
	{
		base.Update();

		UnitEnemy aThis = GetThis();
		EnemyController aEnemyController = aThis.GetController();
		PlayerController aPlayerController = BattleManager.GetPlayer();
		if (aPlayerController != null && !aPlayerController.GetUnit().IsDead() && !aPlayerController.GetUnit().IsNotTarget())
		{
			Vector3 aPosition = aPlayerController.transform.position - aEnemyController.transform.position;
			float aRange = aThis.GetRange();
			if (aPosition.sqrMagnitude < aRange * aRange)
			{
				aThis.ChangeState<EnemyState>(mAttackState);
			}
		}
	}
}

/// <summary>
/// æ•µAIï¼ˆBossç”¨ï¼‰
/// </summary>
public class EnemyAI_Boss : EnemyAI_Idiot
{
	private struct Attack
	{
		public float	Range;
		public int		Rate;
		public EnemyState State;

		public Attack(float iRange, int iRate, EnemyState iState)
		{
			Range		= iRange;
			Rate		= iRate;
			State	= iState;
		}
	}

	private static readonly Attack[] ATTACKS =
	{
		new Attack(5, 30, EnemyState.BOSS_ATTACK_001),
		new Attack(2, 30, EnemyState.BOSS_ATTACK_002),
		new Attack(8, 30, EnemyState.BOSS_ATTACK_004),
	};

	private int mAttackRateTotal;
	private int mAttackIndex;
	private float mRethinkSeconds;

	public EnemyAI_Boss()
	{
		mAttackRateTotal = 0;
		mAttackIndex = 0;

		for (int aOuter = 0; aOuter < ATTACKS.Length; aOuter++)
		{
			mAttackRateTotal += ATTACKS[aOuter].Rate;
		}

	}

	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	public override void Update()
	{
		UnitEnemy aThis = GetThis();

		//å¾…æ©Ÿã‚‚ã—ãã¯ç§»å‹•å¾…æ©Ÿä¸­ã«æ¡ä»¶æ±ºå®š
		if (aThis.IsState<UnitState>(UnitState.IDLE) || aThis.IsState<UnitState>(UnitState.RUN))
		{
			//æ”»æ’ƒãƒ‘ã‚¿ãƒ¼ãƒ³ã‚’ãƒ©ãƒ³ãƒ€ãƒ ã«æ±ºå®š
			if (mAttackIndex == -1)
			{
				//çµæžœã‚’æ±ºå®š
				int aIndex = UnityEngine.Random.Range(0, mAttackRateTotal);

				//æ±ºå®šçµæžœã«å¯¾å¿œã™ã‚‹æ”»æ’ƒå‹•ä½œIDã‚’æ±ºå®š
				mAttackIndex = 0;
				while (aIndex >= ATTACKS[mAttackIndex].Rate)
				{
					aIndex -= ATTACKS[mAttackIndex].Rate;
					mAttackIndex++;
				}

				//æŠ½é¸çµæžœãŒã‚¹ãƒˆãƒƒã‚¯ã•ã‚Œãªã„ã‚ˆã†ã«ã™ã‚‹ç”¨ã®ã‚¯ãƒ¼ãƒ«ã‚¿ã‚¤ãƒ 
				mRethinkSeconds = 10;
			}
		}

		//åŸºåº•ã®AIå‡¦ç†ã‚’è¡Œã†
		base.Update();

		//è¦ªã‚¯ãƒ©ã‚¹ã®å‡¦ç†ã®ç›´å¾Œã«æ”»æ’ƒãƒ‘ã‚¿ãƒ¼ãƒ³å¤‰æ›´
		if (mAttackIndex != -1)
		{
			//æ”»æ’ƒãƒ‘ã‚¿ãƒ¼ãƒ³å¤‰æ›´

			//é¸æŠžã—ãŸæ”»æ’ƒãƒ‘ã‚¿ãƒ¼ãƒ³ã‚’å–å¾—
			Attack aAttack = ATTACKS[mAttackIndex];

			//ã‚³ãƒ³ãƒˆãƒ­ãƒ¼ãƒ©ãƒ¼å–å¾—
			EnemyController aEnemyController = aThis.GetController();

			//ãƒ—ãƒ¬ã‚¤ãƒ¤ãƒ¼ã¨ã®è·é›¢ã‚’èª¿ã¹ã¦èª¿ã¹ã¦ã€æ”»æ’ƒå¯¾è±¡ãŒã„ãŸã‚‰æ”»æ’ƒãƒ‘ã‚¿ãƒ¼ãƒ³å¤‰æ›´
			PlayerController aPlayerController = BattleManager.GetPlayer();
			if (aPlayerController != null && !aPlayerController.GetUnit().IsDead() && !aPlayerController.GetUnit().IsNotTarget())
			{
				Vector3 aPlayerVector = aPlayerController.transform.position - aEnemyController.transform.position;
				float aPlayerDistance = aPlayerVector.sqrMagnitude;
				if (aPlayerDistance < aAttack.Range * aAttack.Range)
				{
					if (aThis.ChangeState<EnemyState>(aAttack.State))
					{
						//æ”»æ’ƒãƒ‘ã‚¿ãƒ¼ãƒ³ã‚’æœªæ±ºå®šã«æˆ»ã™
						mAttackIndex = -1;
					}
				}
			}
		}

		//ä¸€å®šæ™‚é–“çµŒéŽã—ãŸã‚‰ã‚‚ã†ä¸€å›žè€ƒãˆã‚‹ã‚ˆã†ã«ã™ã‚‹
		if (mRethinkSeconds == 0)
		{
			mAttackIndex = -1;
		}

		//ã‚¯ãƒ¼ãƒ«ã‚¿ã‚¤ãƒ æ›´æ–°
		mRethinkSeconds = Mathf.Max(mRethinkSeconds - BattleManager.GetDeltaTime(), 0);
	}
}
