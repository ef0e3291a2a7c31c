/*
 * Moves a bullet straight along its facing, optionally turning it toward the nearest enemy, and
 * retires it by lifetime, hit count or ground contact. Awake builds a per-bullet AttackManager,
 * and SetUp must run before collisions or movement take effect. Hits go through the Attack base
 * class; each confirmed hit spawns an effect tied to the firing unit and counts toward the limit.
 */
using UnityEngine;

// 弾
public class BulletController : Attack, AttackManagerConnector
{
	public Transform Hit = null;

	private Transform mTransform = null;

	private UnitBase mUnit = null; // 発射ユニット
	private AttackManager mManager = null; // 攻撃管理

	private float mSpeed = 0f; // 弾速
	private float mLifeSeconds = 0f; // 有効時間
	private int mHitCountMax = 0; // 最大当たり回数
	private float mSeconds = 0f; // 生存時間
	private int mHitCount = 0; // 当たった回数

	private Transform mHomingTarget = null; // 狙う相手
	private float mHomingAngle = 0f; // 狙う速度
	private float mHomingLimit = 0f; // 狙う範囲

	// 攻撃管理を取得します
	public AttackManager GetManager()
	{
		return mManager;
	}

	public void SetUp(UnitBase iUnit, float iRange, float iSpeed)
	{
		SetUp(iUnit, iRange, iSpeed, 0f);
	}
	public void SetUp(UnitBase iUnit, float iRange, float iSpeed, float iSize)
	{
		SetUp(iUnit, iRange, iSpeed, iSize, 1);
	}
	/// <summary>
	/// A hit count of 0 means unlimited hits. OnCollider then skips the limit check, and neither
	/// hits nor ground contact destroy the bullet.
	/// </summary>
	public void SetUp(UnitBase iUnit, float iRange, float iSpeed, float iSize, int iHitCount)
	{
		mUnit = iUnit;
		mSpeed = iSpeed;
		// Lifetime is range divided by speed: range 10 at speed 20 gives 0.5 seconds. A lifetime
		// of 0 or less disables the timeout in Update.
		mLifeSeconds = iRange / mSpeed;
		mHitCountMax = iHitCount;
		mSeconds = 0f;
		mHitCount = 0;

		// 大きさ
		mTransform.localScale = Vector3.one * iSize;

		// 初期化
		mManager.SetUp(mUnit);
	}
	public void SetAttackRate(float iRate)
	{
		mManager.SetUp(mUnit, iRate);
	}

	public void SetHoming(float iAngle, float iLimit)
	{
		mHomingAngle = iAngle;
		mHomingLimit = iLimit;
	}

	// 衝突
	protected override bool OnCollider(Collider iCollider)
	{
		// まだ初期化されていないなら
		if (mUnit == null)
		{
			return false;
		}

		// 当たる回数に限界があるのなら
		if (mHitCountMax != 0)
		{
			// 当たり回数を使い切っているなら
			if (mHitCount >= mHitCountMax)
			{
				return false;
			}
		}

		// 基底
		if (base.OnCollider(iCollider))
		{
			return true;
		}

		// 地面に接触
		if (iCollider.gameObject.layer == (int)Game.Layer.GROUND && mHitCountMax > 0)
		{
			// 自殺
			Destroy(gameObject);
		}

        return false;
	}
	// 攻撃
	protected override bool OnAttack(UnitController iUnit)
	{
		// 基底
		if (base.OnAttack(iUnit))
		{
			// エフェクトを生成
			Transform trans = iUnit.transform;
			// Spawns the hit effect at the struck unit and hands it the firing unit. The counter
			// is then advanced, and reaching a positive maximum destroys the bullet.
			Transform effect = SceneManager.Instantiate(
				Hit,
				trans.position, trans.rotation);
			AttackController attack = effect.GetComponent<AttackController>();
			if (attack != null)
			{
				attack.SetUp(mUnit);
			}

			// 当たり回数を使い切ったなら
			if (++mHitCount >= mHitCountMax && mHitCountMax > 0)
			{
				// 自殺
				Destroy(gameObject);
			}
			return true;
		}
		return false;
	}

	// 初期化
	protected override void Awake()
	{
		base.Awake();

		mTransform = transform;

		mUnit = null;
		// Each bullet owns its own AttackManager, exposed by GetManager. SetUp and SetAttackRate
		// configure it for the firing unit.
		mManager = new AttackManager();

		mSpeed = 0f;
		mLifeSeconds = 0f;
		mHitCountMax = 0;
		mSeconds = 0f;
		mHitCount = 0;

		mHomingTarget = null;
		mHomingAngle = 0f;
		mHomingLimit = 0f;
	}

	// 更新
	private void Update()
	{
		// 初期化されていないなら
		if (mUnit == null)
		{
			return;
		}

		// 時間が過ぎたら
		if (mLifeSeconds > 0f && mSeconds >= mLifeSeconds)
		{
			// 自殺
			Destroy(gameObject);
		}

		// 現在の位置を取得します
		Vector3 position = mTransform.position;
		// Destroy above is deferred, so an expired bullet still moves once more this frame.
		float dt = BattleManager.GetDeltaTime();

		// ホーミング先を調べます
		if (BattleManager.IsBattle() && !BattleManager.IsPause())
		{
			// 一番近い敵を探します
			EnemyManager enemyManager = BattleManager.GetEnemyManager();
			// The target is re-picked every frame while the battle runs unpaused; otherwise the
			// last target is kept.
			EnemyController nearest = enemyManager.GetNearestEnemy(position);
			if (nearest != null)
			{
				mHomingTarget = nearest.transform;
			}
		}

		// 誘導先があるなら
		if (mHomingTarget != null)
		{
			// 敵の方向
			Vector3 direction = (mHomingTarget.position - position).normalized;
			direction.y = 0f;

			// 方向までの角度
			Quaternion rotation = Quaternion.FromToRotation(mTransform.forward, direction);
			// angle is the turn still needed, in degrees. With the default limit of 0 no turn ever
			// happens, so SetHoming must set a positive limit.
			float angle = Quaternion.Angle(Quaternion.identity, rotation);

			// 角度が範囲内なら
			if (angle < mHomingLimit)
			{
				// 移動す角度
				float rot = mHomingAngle * dt;

				// 移動が必要なら
				if (angle > rot)
				{
					// Turns the fraction rot/angle of the way. For example, angle 30 with
					// mHomingAngle 90 per second and dt 0.1 gives rot 9 and a fraction of 0.3.
					// When angle is no more than rot, no turn is made.
					rotation = Quaternion.Lerp(
						Quaternion.identity, rotation,
						rot / angle);
					mTransform.rotation *= rotation;
				}
			}
		}

		// 現在位置を更新します
		position += mTransform.forward * (mSpeed * dt);
		mTransform.position = position;

		// 時間の更新
		mSeconds += dt;
	}
}
