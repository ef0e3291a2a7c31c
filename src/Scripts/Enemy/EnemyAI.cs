/*
 * Enemy AI states built on UnitState_Base. The basic variant idles when there is no living,
 * targetable player and runs otherwise. The attack variant adds a switch to its attack state when
 * the player is within range. The boss variant draws a weighted attack, waits until the player is
 * inside that attack's range, and redraws after ten seconds if the attack goes unused.
 */
using UnityEngine;

/// <summary>
/// 敵AI基底
/// </summary>
public class EnemyAI : UnitState_Base<UnitEnemy>
{
}

/// <summary>
/// 敵AI（なんも考えない）
/// </summary>
public class EnemyAI_Idiot : EnemyAI
{
	/// <summary>毎フレーム刺激</summary>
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
/// 敵AI（攻撃対象考える）
/// </summary>
public class EnemyAI_Attack : EnemyAI_Idiot
{
	private EnemyState mAttackState;

	public EnemyAI_Attack(EnemyState iAttackState)
	{
		mAttackState = iAttackState;
	}

	/// <summary>毎フレーム刺激</summary>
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
			// Uses the full 3D squared distance with a strict test: range 3 attacks only below 9
			// squared units.
			if (aPosition.sqrMagnitude < aRange * aRange)
			{
				aThis.ChangeState<EnemyState>(mAttackState);
			}
		}
	}
}

/// <summary>
/// 敵AI（Boss用）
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
			// All three rates are 30, so the total is 90 and each attack is equally likely.
			mAttackRateTotal += ATTACKS[aOuter].Rate;
		}

	}

	/// <summary>毎フレーム刺激</summary>
	public override void Update()
	{
		UnitEnemy aThis = GetThis();

		//待機もしくは移動待機中に条件決定
		if (aThis.IsState<UnitState>(UnitState.IDLE) || aThis.IsState<UnitState>(UnitState.RUN))
		{
			//攻撃パターンをランダムに決定
			if (mAttackIndex == -1)
			{
				//結果を決定
				int aIndex = UnityEngine.Random.Range(0, mAttackRateTotal);

				//決定結果に対応する攻撃動作IDを決定
				mAttackIndex = 0;
				// Weighted pick: the integer overload returns 0 to 89. A draw of 45 passes attack
				// 0 (45 becomes 15) and stops at attack 1, BOSS_ATTACK_002 with range 2.
				while (aIndex >= ATTACKS[mAttackIndex].Rate)
				{
					aIndex -= ATTACKS[mAttackIndex].Rate;
					mAttackIndex++;
				}

				//抽選結果がストックされないようにする用のクールタイム
				mRethinkSeconds = 10;
			}
		}

		//基底のAI処理を行う
		base.Update();

		//親クラスの処理の直後に攻撃パターン変更
		if (mAttackIndex != -1)
		{
			//攻撃パターン変更

			//選択した攻撃パターンを取得
			Attack aAttack = ATTACKS[mAttackIndex];

			//コントローラー取得
			EnemyController aEnemyController = aThis.GetController();

			//プレイヤーとの距離を調べて調べて、攻撃対象がいたら攻撃パターン変更
			PlayerController aPlayerController = BattleManager.GetPlayer();
			if (aPlayerController != null && !aPlayerController.GetUnit().IsDead() && !aPlayerController.GetUnit().IsNotTarget())
			{
				Vector3 aPlayerVector = aPlayerController.transform.position - aEnemyController.transform.position;
				float aPlayerDistance = aPlayerVector.sqrMagnitude;
				if (aPlayerDistance < aAttack.Range * aAttack.Range)
				{
					// The choice is cleared only if the state change succeeds, so a refused change
					// retries next frame.
					if (aThis.ChangeState<EnemyState>(aAttack.State))
					{
						//攻撃パターンを未決定に戻す
						mAttackIndex = -1;
					}
				}
			}
		}

		//一定時間経過したらもう一回考えるようにする
		if (mRethinkSeconds == 0)
		{
			// The constructor leaves both index and timer at 0, so the first frame may try attack
			// 0 and then clears the choice. After that, an unused choice is dropped ten seconds
			// after its draw. The zero check runs before the decrement, so the clear lands the
			// frame after the timer reaches 0.
			mAttackIndex = -1;
		}

		//クールタイム更新
		mRethinkSeconds = Mathf.Max(mRethinkSeconds - BattleManager.GetDeltaTime(), 0);
	}
}
