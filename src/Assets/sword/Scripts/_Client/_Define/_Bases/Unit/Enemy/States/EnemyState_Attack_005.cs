/*
 * Runs an enemy's breath attack. Enter halts the enemy, turns it toward the player and starts the
 * attack001 motion. Update creates the breath with its colliders off. Once ATTACK_SPAN of motion
 * time has passed, it binds the Attack to the unit and turns the colliders on. Each time the
 * motion clock passes another ATTACK_SPAN, it resets the unit's attack manager, at most one step
 * per Update. For example, at time 0.14 the first reset fires and the next waits until 0.2667.
 * Exit destroys any breath left.
 */
using UnityEngine;

/******************************************
 *	敵ユニットクラス：敵005の攻撃状態
 ******************************************/
public class EnemyState_Attack_005 : UnitState_Base<UnitEnemy>
{
	/**
	 * 攻撃間隔
	 */
	private const float ATTACK_SPAN = 0.13333334f;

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

		// フラグを初期化
		mIsCharge = false;
		mIsAttack = false;
		mSpanSeconds = 0.0f;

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

		// その場で攻撃対象の方向を向く
		controller.SetVelocity(Vector3.zero, false);
		controller.SetDirection(direction);

		// 攻撃モーション
		motion.CrossFade("attack001", ATTACK_SPAN);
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
		if (motion.IsPlaying(0.0f) == false)
		{
			unit.SetChangeableAll();
			unit.ChangeState(UnitState.IDLE);
			return;
		}

		// モーションの時間を取得
		float time = motion.GetTime();

		// 攻撃エフェクト生成
		if (mIsCharge == false && time >= 0.0f)
		{
			// ブレスのプレハブを取得
			Transform prefab = (Transform)Resources.Load("Effects/Breath_001", typeof(Transform));

			// 元によってエフェクトの大きさが違うので注意
			mBreath = SceneManager.Instantiate(prefab);
			// The breath is created on the first Update, because motion time is at least 0. It is
			// attached under the EffLocate000 transform so it follows that point. Its colliders
			// start off, so nothing is hit before ATTACK_SPAN.
			mBreath.parent = controller.GetTransform("EffLocate000");
			mBreath.localPosition = Vector3.zero;
			mBreath.localRotation = Quaternion.identity;
			mBreath.localScale = prefab.localScale;
			prefab = null;

			// 当たり判定を無効化
			Collider[] colliders = mBreath.GetComponentsInChildren<Collider>();
			foreach (Collider collider in colliders)
			{
				collider.enabled = false;
			}
			
			mIsCharge = true;
		}
		// 攻撃判定
		if (mIsAttack == false && time >= ATTACK_SPAN)
		{
			// This block follows the creation block in the same Update, so mBreath is already set
			// when it is read here.
			Attack attack = mBreath.GetComponent<Attack>();
			attack.SetUp(unit);

			// 当たり判定を有効化
			Collider[] colliders = mBreath.GetComponentsInChildren<Collider>();
			foreach (Collider collider in colliders)
			{
				collider.enabled = true;
			}

			mIsAttack = true;
		}
		
		// リセット時間を超えていたら
		if (time >= mSpanSeconds + ATTACK_SPAN)
		{
			// 攻撃した敵リストをリセット
			unit.ResetAttackManager();

			// リセット時間を進める
			mSpanSeconds += ATTACK_SPAN;
		}
	}

	/**
	 * 状態を抜ける時に呼ばれる
	 */
	public override void Exit()
	{
		// 基底処理
		base.Exit();

		// 残っているエフェクトを削除
		if (mBreath != null)
		{
			// mBreath is still null if Exit runs before the first Update. Unity's null check also
			// covers a breath that was already destroyed.
			Object.Destroy(mBreath.gameObject);
		}
		mBreath = null;

		// 移動制御を終了
		GetThis().GetController().SetMoveControl(false);

		// モーション制御クラスを取得し、速度を戻す
		MotionController motion = GetThis().GetController().GetMotion();
		motion.SetSpeed();
	}

	/**
	 * ブレス
	 */
	private Transform mBreath;

	/**
	 * ブレス生成フラグ
	 */
	private bool mIsCharge;

	/**
	 * 攻撃フラグ
	 */
	private bool mIsAttack;

	/**
	 * 時間計測
	 */
	private float mSpanSeconds;
}
