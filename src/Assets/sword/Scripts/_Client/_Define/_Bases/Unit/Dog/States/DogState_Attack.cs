/*
 * Runs one attack of the dog unit as a state. Enter stops the unit in place, turns it toward the
 * controller's target enemy and starts the attack motion at the unit's attack speed. Update then
 * follows the motion clock: it spawns the slash effect once, and later a short-lived hit sphere
 * once, each guarded by a flag that Enter clears. It returns the unit to IDLE when the motion
 * ends, and Exit releases the move control and motion speed that Enter set.
 */
using UnityEngine;

/******************************************
 *	ドッグクラス：攻撃状態
 ******************************************/
public class DogState_Attack : UnitState_Base<UnitDog>
{
	/**
	 * 状態に入る瞬間にのみ呼ばれる有効処理
	 */
	public override void Enter()
	{
		base.Enter();

		// ユニットを取得
		UnitDog unit = GetThis();

		// コントローラーを取得
		DogController controller = unit.GetController();

		// モーション制御クラスを取得
		MotionController motion = controller.GetMotion();

		// 攻撃対象のコントローラーを取得
		EnemyController target = controller.GetTargetEnemy();

		// フラグを初期化
		mIsSlash = false;
		mIsAttack = false;

		// トランスフォームを取得し、正面方向を求める
		Transform transform = controller.GetTransform();
		Vector3 direction = transform.forward;

		// 移動方向を正面方向として初期化
		Vector3 moveDirection = direction;
		
		// 攻撃対象が存在するなら
		mIsAttack = false;
		// Without a target the unit keeps its current forward. With one, y is zeroed before
		// normalizing, so the unit turns but never tilts toward a target above or below it.
		if (target != null)
		{
			// 向く方向を攻撃対象の方向にする
			direction = target.GetTransform().position - transform.position;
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
		UnitDog unit = GetThis();

		//コントローラーを取得
		DogController controller = unit.GetController();

		// モーションが終わっていたら待機に戻る
		MotionController motion = controller.GetMotion();
		// This check runs before any spawning, so the frame that ends the motion spawns nothing.
		// Changes to every state are reopened before IDLE is requested.
		if (!motion.IsPlaying(0.3f))
		{
			unit.SetChangeableAll();
			unit.ChangeState(UnitState.IDLE);
			return;
		}

		// モーションの時間を取得
		float time = motion.GetTime();

		// 斬撃
		if (!mIsSlash && time >= 0.13333334f)
		{
			// 斬撃のプレハブを取得
			Transform prefab = (Transform)Resources.Load("Effects/DogSlash", typeof(Transform));

			// 斬撃を生成
			Transform play = SceneManager.Instantiate(prefab);
			// Parenting to the spine with a zero local position moves the slash to the spine's
			// world position. Reparenting to the unit transform keeps that position, since setting
			// Transform.parent preserves world pose, and the identity rotation then aligns it with
			// the unit.
			play.parent = controller.GetSpine();
			play.localPosition = Vector3.zero;
			play.parent = controller.GetTransform();
			play.localRotation = Quaternion.identity;
			play.localScale = prefab.localScale;
			prefab = null;
			SoundManager.Play(SE.HIT_DOG);
			
			
			mIsSlash = true;
		}
		
		// 攻撃判定
		if (!mIsAttack && time >= 0.266666681f)
		{
			// ヒットのプレハブを取得
			Transform prefab = (Transform)Resources.Load("Hits/Sphere_001", typeof(Transform));

			// エフェクトを生成
			Transform play = SceneManager.Instantiate(prefab);
			prefab = null;
			// Half the unit range is used both as forward offset and as scale. A range of 3 puts
			// the sphere's center 1.5 ahead and 0.5 up with scale 1.5, and it stays parented so it
			// moves with the dog.
			float range = unit.GetRange() * 0.5f;
			play.parent = controller.GetTransform();
			play.localPosition = Vector3.forward * range + Vector3.up * 0.5f;
			play.localRotation = Quaternion.identity;
			play.localScale = Vector3.one * range;
			Attack attack = play.GetComponent<Attack>();
			attack.HitPath = "Effects/DogHit";
			attack.SetUp(unit);

			// 時間をずらして削除する
			HitController.Operation operation = new HitController.Operation();
			// Removal goes through the hit object's own HitController, which gets SetUp before the
			// DESTROY operation is queued.
			operation.Seconds = 0.0666666701f;
			operation.Object = play.gameObject;
			operation.Type = HitController.OperationType.DESTROY;
			HitController hit = play.GetComponent<HitController>();
			hit.SetUp();
			hit.AddOperation(operation);

			mIsAttack = true;
		}
	
	}
	
	/**
	 * 状態を抜ける時に呼ばれる
	 */
	public override void Exit()
	{
		// コントローラーを取得
		DogController controller = GetThis().GetController();

		// 移動制御を終了
		controller.SetMoveControl(false);

		// モーション制御クラスを取得し、速度を戻す
		MotionController motion = controller.GetMotion();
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
