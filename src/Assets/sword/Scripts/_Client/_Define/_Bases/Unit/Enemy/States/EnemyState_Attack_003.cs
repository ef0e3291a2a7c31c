/*
 * Drives a charging attack for an enemy. Enter aims at the player on the horizontal plane and sets
 * a velocity of the unit's speed in that direction. It also spawns a line effect and a hit sphere,
 * both parented to the enemy so they travel with it. Update does not check the motion: it only
 * adds battle delta time and returns to IDLE once the total reaches the move time computed in
 * Enter. Exit destroys both objects and undoes the move control and motion speed.
 */
using UnityEngine;

/******************************************
 *	敵ユニットクラス：敵003の攻撃状態
 ******************************************/
public class EnemyState_Attack_003 : UnitState_Base<UnitEnemy>
{
	/**
	 * 変更予約された時の処理
	 */
	public override void OnChangeRequest()
	{
		base.OnChangeRequest();

		// 状態変更を予約できるように戻す
		GetThis().SetChangeable(UnitState.DEATH, true);
	}

	/**
	 * 状態に入る瞬間にのみ呼ばれる有効処理
	 */
	public override void Enter()
	{
		// 基底処理
		base.Enter();

		// ユニットを取得
		UnitEnemy unit = GetThis();

		// コントローラーを取得
		EnemyController controller = unit.GetController();

		// モーション制御クラスを取得
		MotionController motion = controller.GetMotion();

		// プレイヤーを取得
		PlayerController player = BattleManager.GetPlayer();

		// トランスフォームを取得し、正面方向を求める
		Transform transform = controller.GetTransform();
		Vector3 direction = transform.forward;

		// 攻撃対象が存在するなら
		if (player != null)
		{
			// 向く方向を攻撃対象の方向にする
			direction = player.transform.position - transform.position;

			// y軸を無力化して正規化
			direction.y = 0.0f;
			direction = direction.normalized;
		}

		// 移動制御を開始
		controller.SetMoveControl(true);

		// 移動方向を正面方向に
		controller.SetVelocity(direction * unit.GetSpeed(), true);

		// 攻撃モーション
		motion.CrossFade("attack000", 0.2f);
		motion.SetSpeed(unit.GetAttackSpeed());

		// 移動時間を求める
		mMoveSeconds = unit.GetRange() / unit.GetSpeed();
		mSeconds = 0.0f;

		// エフェクトを生成
		Transform prefab = (Transform)Resources.Load("Effects/Line_001", typeof(Transform));
		mEffect = SceneManager.Instantiate(prefab);
		mEffect.parent = controller.GetTransform();
		mEffect.localPosition = Vector3.up * (controller.GetHeight() * 0.5f);
		mEffect.localRotation = Quaternion.identity;
		mEffect.localScale = prefab.localScale;
		prefab = null;

		// 攻撃判定を生成する
		prefab = (Transform)Resources.Load("Hits/Sphere_001", typeof(Transform));
		mHit = SceneManager.Instantiate(prefab);
		prefab = null;
		mHit.parent = controller.GetTransform();
		mHit.localPosition = Vector3.up * (controller.GetHeight() * 0.5f);
		mHit.localRotation = Quaternion.identity;
		// The sphere is sized from the controller size, so a size of 0.5 gives a scale of 1.2.
		mHit.localScale = Vector3.one * (controller.GetSize() * 2.0f + 0.2f);
		Attack attack = mHit.GetComponent<Attack>();
		attack.HitPath = "Effects/Hit_200";
		attack.SetUp(unit);
	}

	/**
	 * 更新
	 */
	public override void Update()
	{
		// ユニットを取得
		UnitEnemy unit = GetThis();

		// 時間が移動時間を超えたら、待機状態に
		if (mSeconds >= mMoveSeconds)
		{
			// The check comes before time is added, so a move time of 0 leaves on the first
			// Update.
			unit.SetChangeableAll();
			unit.ChangeState(UnitState.IDLE);
			return;
		}

		// 時間計測
		mSeconds += BattleManager.GetDeltaTime();
	}

	/**
	 * 状態を抜ける時に呼ばれる
	 */
	public override void Exit()
	{
		// 残っているエフェクトを削除
		if (mEffect != null)
		{
			// Unity's null check is also true for an object that was already destroyed, so only
			// objects that still exist are destroyed. Both fields are then cleared.
			Object.Destroy(mEffect.gameObject);
		}
		if (mHit != null)
		{
			Object.Destroy(mHit.gameObject);
		}
		mEffect = null;
		mHit = null;

		// コントローラーを取得
		EnemyController controller = GetThis().GetController();

		// 移動制御を終了
		controller.SetMoveControl(false);

		// モーション制御クラスを取得し、速度を戻す
		MotionController motion = controller.GetMotion();
		motion.SetSpeed();
	}

	/**
	 * エフェクト
	 */
	private Transform mEffect;

	/**
	 * ヒットエフェクト
	 */
	private Transform mHit;

	/**
	 * 移動時間
	 */
	private float mMoveSeconds;

	/**
	 * 移動秒数
	 */
	private float mSeconds;
}
