/*
 * Charges, places and fires a laser aimed at the player. Enter faces the enemy level toward the
 * player, stops it and plays "attack001". Update then runs timed one-shot steps: a charge effect
 * under the "rotate" child at 0.5, a laser set at the player's position with colliders off at 2/3,
 * and at 1.8 the laser's Attack set up with colliders on; alongside, ResetAttackManager runs once
 * per ATTACK_SPAN. Exit destroys both effects and restores movement control and motion speed.
 */
using UnityEngine;
///<summary>
///敵の「レーザー」の状態クラス
///</summary>
public class EnemyState_Attack_026 : UnitState_Base<UnitEnemy> {
	//攻撃間隔
	private const float ATTACK_SPAN = 0.4f / 3;
	//チャージエフェクト
	private Transform mCharge;
	//レーザー
	private Transform mLaser;
	/// <summary>
	/// Motion time at which the current reset span began; it advances by ATTACK_SPAN per reset.
	/// </summary>
	private float mSpanSeconds;
	//チャージしたか
	private bool mIsCharge;
	//レーザーを設置したか
	private bool mIsSite;
	//攻撃したか
	private bool mIsAttack;

	public EnemyState_Attack_026() {
	}
	public override void OnChangeRequest() {
		base.OnChangeRequest();
		GetThis().SetChangeable(UnitState.DEATH,true);
	}
	public override void Enter() {
		base.Enter();

		UnitEnemy enemy = GetThis();
		EnemyController enemyController = enemy.GetController();
		MotionController motionController = enemyController.GetMotion();
		PlayerController player = BattleManager.GetPlayer();
		Transform tf = enemyController.GetTransform();

		//移動ベクトル
		Vector3 direction = tf.forward;
		mSpanSeconds = 0.0f;
		mIsCharge = false;
		mIsSite = false;
		mIsAttack = false;

		if (player != null) {
			Vector3 distance = (player.transform.position - tf.position);
			distance.y = 0.0f;
			direction = distance.normalized;
		}

		enemyController.SetMoveControl(true);

		enemyController.SetVelocity(Vector3.zero,false);

		enemyController.SetDirection(direction);

		//モーション
		motionController.CrossFade("attack001",ATTACK_SPAN);
		motionController.SetSpeed(enemy.GetAttackSpeed());
	}
	public override void Update() {
		UnitEnemy enemy = GetThis();
		EnemyController enemyController = enemy.GetController();
		MotionController motionController = enemyController.GetMotion();

		//モーションが終了したら待機状態にする
		if (!motionController.IsPlaying(0.3f)) {
			enemy.SetChangeableAll();
			enemy.ChangeState(UnitState.IDLE);
			return;
		}

		float time = motionController.GetTime();

		//チャージ開始
		if (!mIsCharge && time >= ((5.0f / 10.0f))) {
			Transform pb = (Transform)Resources.Load("Effects/Charge_003",typeof(Transform));
			mCharge = SceneManager.Instantiate(pb);
			mCharge.parent = enemyController.GetTransform("rotate");
			mCharge.localPosition = Vector3.forward * 0.2f;
			mCharge.localRotation = Quaternion.identity;
			mCharge.localScale = pb.localScale;
			pb = null;

			//アニメーションのスピード調整
			foreach(AnimationState ani in mCharge.GetComponentInChildren<Animation>()) {
				ani.speed = enemy.GetAttackSpeed();
			}

			mIsCharge = true;
		}

		//レーザー設置
		if (!mIsSite && time >= ((2.0f / 3.0f))) {
			PlayerController player = BattleManager.GetPlayer();

			Transform pb = (Transform)Resources.Load("Effects/Laser_002",typeof(Transform));
			mLaser = SceneManager.Instantiate(pb);

			//親のプレイヤーが存在しなければ親を維持する
			Transform parent = mLaser.parent;
			// Reparenting keeps world transforms: under the player the laser takes the player's
			// position and orientation, under the enemy its scale is set in enemy space, then the
			// original parent leaves it fixed where the player stood.
			mLaser.parent = player != null ? player.GetTransform() : parent;
			mLaser.localPosition = Vector3.zero;
			mLaser.localRotation = Quaternion.identity;
			mLaser.parent = enemyController.GetTransform();
			mLaser.localScale = pb.localScale;
			mLaser.parent = parent;
			pb = null;

			//当たり判定消しとく
			foreach(Collider col in mLaser.GetComponentsInChildren<Collider>()) {
				col.enabled = false;
			}

			//アニメーションのスピード調整
			foreach(AnimationState ani in mLaser.GetComponentInChildren<Animation>()) {
				ani.speed = enemy.GetAttackSpeed();
			}

			mIsSite = true;
		}
		
		//攻撃
		if (!mIsAttack && time >= ((18.0f / 10.0f))) {
			// mLaser is set by now, since the placing step's threshold 2/3 is below 1.8 and it
			// runs earlier in the same Update.
			Attack attack = (Attack)mLaser.GetComponent(typeof(Attack));
			attack.SetUp(enemy);
			foreach(Collider col in mLaser.GetComponentsInChildren<Collider>()) {
				col.enabled = true;
			}

			mIsAttack = true;
		}

		// Moves at most one span per frame; resets fall at 0.133, 0.267, 0.4 and so on in motion
		// time.
		if (time >= mSpanSeconds + ATTACK_SPAN) {
			enemy.ResetAttackManager();
			mSpanSeconds += ATTACK_SPAN;
		}
	}
	public override void Exit() {
		base.Exit();

		// Both effects are destroyed so neither outlives the state, even when it ends before the
		// attack step.
		if (mCharge != null) {
			Object.Destroy(mCharge.gameObject);
		}
		if (mLaser != null) {
			Object.Destroy(mLaser.gameObject);
		}

		mCharge = null;
		mLaser = null;

		GetThis().GetController().SetMoveControl(false);

		//モーションのスピードを戻す
		MotionController motionController = GetThis().GetController().GetMotion();
		motionController.SetSpeed(1.0f);
	}
}
