/*
 * Plays an enemy's melee attack as a state. Enter halts the enemy, turns it toward the player on
 * the horizontal plane and starts the attack motion at the unit's attack speed. Update reads the
 * motion clock and spawns the slash at 0.4667, then the hit sphere and its sound at 0.5333, each
 * once per entry. It returns to IDLE once the motion ends. Enter clears both flags so the same
 * state object can be entered again, and Exit undoes the move control and motion speed.
 */
using UnityEngine;

/******************************************
 *	敵ユニットクラス：通常攻撃状態
 ******************************************/
public class EnemyState_AttackNormal : UnitState_Base<UnitEnemy>
{
	/**
	 * 状態に入る瞬間にのみ呼ばれる有効処理
	 */
	public override void Enter()
	{
		base.Enter();
		
		// ユニットを取得
		UnitEnemy unit = GetThis();

		// コントローラーを取得
		EnemyController controller = unit.GetController();

		// モーション制御クラスを取得
		MotionController motion = controller.GetMotion();

		// プレイヤーを取得
		PlayerController player = BattleManager.GetPlayer();

		// フラグを初期化
		mIsSlash = false;
		mIsAttack = false;

		// トランスフォームを取得し、正面方向を求める
		Transform transform = controller.GetTransform();
		Vector3 direction = transform.forward;

		// 移動方向を正面方向として初期化
		Vector3 moveDirection = direction;

		// 攻撃対象が存在するなら
		if (player != null)
		{
			// 向く方向を攻撃対象の方向にする
			direction = player.transform.position - transform.position;
			// Only the flattened copy is applied to the controller. If the player stands exactly
			// at the enemy's position it stays a zero vector after Normalize.
			moveDirection = direction;

			// y軸を無力化して正規化
			moveDirection.y = 0.0f;
			moveDirection.Normalize();
			direction.Normalize();
		}

		// 移動制御を開始し、その場で攻撃
		controller.SetMoveControl(true);
		controller.SetVelocity(Vector3.zero, false);
		controller.SetDirection(moveDirection);
		motion.CrossFade("attack000", 0.13333334f);
		motion.SetSpeed(unit.GetAttackSpeed());
	}

	/**
	 * 更新
	 */
	public override void Update()
	{
		// ユニットを取得
		UnitEnemy unit = GetThis();

		// コントローラーを取得
		EnemyController controller = unit.GetController();

		// モーションが終わっていたら待機に戻る
		MotionController motion = controller.GetMotion();
		if (motion.IsPlaying(0.3f) == false)
		{
			unit.SetChangeableAll();
			unit.ChangeState(UnitState.IDLE);
			return;
		}

		// モーションの時間を取得
		float time = motion.GetTime();

		// 斬撃
		if (mIsSlash == false && time >= 0.46666667f)
		{
			// 斬撃のプレハブを取得
			Transform prefab = (Transform)Resources.Load("Effects/Slash_203", typeof(Transform));

			// 元によってエフェクトの大きさが違うので注意
			Transform play = SceneManager.Instantiate(prefab);
			// The slash is placed at the enemy's origin with the enemy's rotation, then returned
			// to its previous parent. Because reparenting keeps world pose, it stays where it was
			// spawned instead of following the enemy.
			Transform parent = play.parent;
			play.parent = controller.GetTransform();
			play.localPosition = Vector3.zero;
			play.localRotation = Quaternion.identity;
			play.localScale = prefab.localScale;
			play.parent = parent;
			prefab = null;

			mIsSlash = true;
		}
		// 攻撃判定
		if (mIsAttack == false && time >= 0.53333336f)
		{
			// ヒットのプレハブを取得
			Transform prefab = (Transform)Resources.Load("Hits/Sphere_001", typeof(Transform));

			// エフェクトを生成
			Transform play = SceneManager.Instantiate(prefab);
			prefab = null;
			float range = unit.GetRange();		// ユニットから範囲。ヒット作成用に0.5倍を求め、エフェクト用に範囲を取得しておく
			float half = range * 0.5f;			// ヒット作成用範囲
			play.parent = controller.GetTransform();
			// Unlike the slash, the hit sphere stays parented to the enemy. With a range of 2 its
			// center is 1 ahead at half the controller height, and its scale is the full 2.
			play.localPosition = Vector3.forward * half + Vector3.up * (controller.GetHeight() * 0.5f);
			play.localRotation = Quaternion.identity;
			play.localScale = Vector3.one * range;		// 実際の範囲
			Attack attack = play.GetComponent<Attack>();
			attack.HitPath = "Effects/Hit_200";
			attack.SetUp(unit);

			// 時間をずらして削除する
			HitController.Operation operation = new HitController.Operation();
			// The sphere is removed by a DESTROY operation queued on its own HitController, after
			// SetUp has been called on it.
			operation.Seconds = 1.0f / 15.0f;
			operation.Object = play.gameObject;
			operation.Type = HitController.OperationType.DESTROY;
			HitController hit = play.GetComponent<HitController>();
			hit.SetUp();
			hit.AddOperation(operation);
			SoundManager.Play(SE.HIT_ENEMY_NORMAL);


			mIsAttack = true;
		}

	}

	/**
	 * 状態を抜ける時に呼ばれる
	 */
	public override void Exit()
	{
		// 移動制御を終了
		GetThis().GetController().SetMoveControl(false);

		// モーション制御クラスを取得し、速度を戻す
		MotionController motion = GetThis().GetController().GetMotion();
		motion.SetSpeed();
	}

	/**
	 * 斬撃再生フラグ
	 */
	private bool mIsSlash;
	
	/**
	 * 攻撃判定フラグ
	 */
	private bool mIsAttack;
}
