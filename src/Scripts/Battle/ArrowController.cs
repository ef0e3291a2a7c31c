/*
 * Moves an arrow along its forward direction until it hits a unit, touches ground, or has flown
 * its range. Before SetUp is called it neither moves nor hits. It owns its own attack manager, set
 * up from the unit that shot it.
 */
using UnityEngine;

// 矢
public class ArrowController : Attack, AttackManagerConnector
{
	public float Speed = 0f; // 矢の速さ

	private Transform mTransform = null;

	private UnitBase mUnit = null; // 射ったユニット
	private AttackManager mManager = null; // 攻撃管理

	private float mLifeSeconds = 0f; // 有効時間
	private float mSeconds = 0f; // 生存時間

	// 攻撃管理を取得します
	public AttackManager GetManager()
	{
		return mManager;
	}

	// 射ったユニットとプレイヤーへの方向を設定します
	public void SetUp(UnitBase iUnit, Vector3 iToPlayer)
	{
		mUnit = iUnit;
		// The lifetime is the range divided by the speed, for example range 10 at speed 5 gives 2
		// seconds.
		mLifeSeconds = mUnit.GetRange() / Speed;
		mSeconds = 0f;

		// 向き
		mTransform.LookAt(mTransform.position + iToPlayer);

		// 初期化
		mManager.SetUp(mUnit);
	}

	// 衝突
	protected override bool OnCollider(Collider iCollider)
	{
		// まだ初期化されていないなら
		if (mUnit == null)
		{
			return false;
		}

		// 基底
		if (base.OnCollider(iCollider))
		{
			return true;
		}

		// 地面に接触
		LayerMask lMask = Game.GetLayerMask(
			Game.Layer.GROUND,
			Game.Layer.GROUND_ENEMY);
		// Tests the collider's layer bit against the mask, for example layer 8 is 256.
		if (((1 << iCollider.gameObject.layer) & lMask) != 0)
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
			// 刺さったら消える
			Destroy(gameObject);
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
		mManager = new AttackManager();

		mLifeSeconds = 0f;
		mSeconds = 0f;
	}

	// 更新
	private void Update()
	{
		// 初期化されていないなら
		if (mUnit == null)
		{
			return;
		}

		// 射程を飛び終えたら
		if (mSeconds >= mLifeSeconds)
		{
			// 自殺
			Destroy(gameObject);
		}

		// The battle's delta time is used, so the arrow's flight and its lifetime count follow it
		// rather than Unity's frame time.
		float lDeltaTime = BattleManager.GetDeltaTime();

		// 現在位置を更新します
		mTransform.position += mTransform.forward * (Speed * lDeltaTime);

		// 時間の更新
		mSeconds += lDeltaTime;
	}
}
