/*
 * Sweeps a laser held on the enemy through the whole motion. On the first Update the laser is
 * spawned under the "rotate" child with its colliders off and animations at attack speed; at
 * motion time 2.0 its Attack is set up and colliders switch on. Separately, each ATTACK_SPAN of
 * motion time calls ResetAttackManager. Exit destroys the laser and restores movement control and
 * motion speed.
 */
using UnityEngine;
///<summary>
///敵の銃使い「レーザー」の状態クラス
///</summary>
public class EnemyState_Attack_028 : UnitState_Base<UnitEnemy> {
	/// <summary>
	/// 0.4/3, about 0.133 s, used both as the crossfade time and as the reset interval in Update.
	/// </summary>
	private const float ATTACK_SPAN = 0.4f / 3;
	private Transform mLaser;
	private bool mIsCharge;
	private bool mIsAttack;
	/// <summary>
	/// Motion time at which the current reset span began; it moves forward one span per reset.
	/// </summary>
	private float mSpanSeconds;

	public EnemyState_Attack_028() {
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
		mIsCharge = false;
		mIsAttack = false;
		mSpanSeconds = 0.0f;

		if (player != null) {
			Vector3 distance = (player.transform.position - tf.position);
			distance.y = 0.0f;
			direction = distance.normalized;
		}

		enemyController.SetMoveControl(true);

		enemyController.SetVelocity(Vector3.zero,false);

		enemyController.SetDirection(direction);

		//モーション
		motionController.CrossFade("attack000",ATTACK_SPAN);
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
		if (!mIsCharge && time >= (0.0f)) {
			Transform pb = (Transform)Resources.Load("Effects/Laser_001",typeof(Transform));
			mLaser = SceneManager.Instantiate(pb);
			mLaser.parent = enemyController.GetTransform("rotate");
			mLaser.localPosition = Vector3.zero;
			mLaser.localRotation = Quaternion.identity;
			mLaser.localScale = pb.localScale;
			pb = null;

			//当たり判定消しとく
			foreach(Collider col in mLaser.GetComponentsInChildren<Collider>()) {
				col.enabled = false;
			}

			//アニメーションのスピード調整
			foreach(AnimationState ani in mLaser.GetComponentInChildren<Animation>()) {
				ani.speed = enemy.GetAttackSpeed();
			}

			mIsCharge = true;
		}

		//攻撃
		if (!mIsAttack && time >= ((24.0f / 12.0f))) {
			Attack attack = (Attack)mLaser.GetComponent(typeof(Attack));
			attack.SetUp(enemy);
			foreach(Collider col in mLaser.GetComponentsInChildren<Collider>()) {
				col.enabled = true;
			}

			mIsAttack = true;
		}

		// Moves at most one span per frame: resets happen at 0.133, 0.267, 0.4 and so on, and a
		// frame that skips several spans catches up over the following frames.
		if (time >= mSpanSeconds + ATTACK_SPAN) {
			enemy.ResetAttackManager();
			mSpanSeconds += ATTACK_SPAN;
		}
	}
	public override void Exit() {
		base.Exit();

		// The laser is parented to the enemy, so it is destroyed here rather than left behind when
		// the state ends early.
		if (mLaser != null) {
			Object.Destroy(mLaser.gameObject);
		}

		mLaser = null;

		GetThis().GetController().SetMoveControl(false);

		//モーションのスピードを戻す
		MotionController motionController = GetThis().GetController().GetMotion();
		motionController.SetSpeed(1.0f);
	}
}
