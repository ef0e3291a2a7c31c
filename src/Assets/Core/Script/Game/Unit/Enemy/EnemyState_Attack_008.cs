/*
 * Plays a leaping sword attack as a unit state. Enter turns the enemy level toward the player, or
 * keeps its forward if there is no player, then stops it and starts "attack000" at attack speed.
 * Update reads the motion time and fires three one-shot events in order, each guarded by a flag
 * that Enter resets: a leap, a slash effect, and an impact that carries a short-lived hit sphere
 * and zeroes velocity. When the motion ends the state switches to IDLE, and Exit returns movement
 * control and motion speed.
 */
using UnityEngine;
///<summary>
///敵の巨大剣兵基礎攻撃の状態クラス
///</summary>
public class EnemyState_Attack_008 : UnitState_Base<UnitEnemy> {
	/// <summary>
	/// Flat direction fixed in Enter and reused for the leap, so the jump follows the entry facing
	/// even if the player moves afterwards.
	/// </summary>
	private Vector3 mDirection;
	private bool mIsJump;
	private bool mIsSlash;
	private bool mIsAttack;

	public EnemyState_Attack_008() {
	}
	public override void OnChangeRequest() {
		base.OnChangeRequest();
		// Lets the unit still die mid-attack; every other transition is opened by SetChangeableAll
		// once the motion ends.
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
		mDirection = tf.forward;
		//プレイヤーが存在すればプレイヤーに向けて攻撃
		mIsJump = false;
		mIsSlash = false;
		mIsAttack = false;

		if (player != null) {
			Vector3 distance = (player.transform.position - tf.position);
			// Dropping the height keeps the facing level; if the player stands exactly above,
			// normalized returns a zero vector.
			distance.y = 0.0f;
			mDirection = distance.normalized;
		}

		enemyController.SetMoveControl(true);

		enemyController.SetVelocity(Vector3.zero,false);

		enemyController.SetDirection(mDirection);

		//モーション
		motionController.CrossFade("attack000",0.2f);
		motionController.SetSpeed(enemy.GetAttackSpeed());
	}
	public override void Update() {
		UnitEnemy enemy = GetThis();
		EnemyController enemyController = enemy.GetController();
		MotionController motionController = enemyController.GetMotion();

		//モーションが終了したら待機状態にする
		if (!motionController.IsPlaying(0.3f)) {
			// Opened before ChangeState because this state itself opened only DEATH.
			enemy.SetChangeableAll();
			enemy.ChangeState(UnitState.IDLE);
			return;
		}

		float time = motionController.GetTime();

		//ジャンプ開始
		if (!mIsJump && time >= (0.4f / 1.2f)) {
			float power = 0;

			PlayerController player = BattleManager.GetPlayer();
			if (player != null) {
				//敵とプレイヤーの位置関係から力を求める。
				Vector3 distance = (player.transform.position - enemyController.GetTransform().position);
				distance.y = 0.0f;
				// Horizontal distance minus 1, clamped to 0.001..3, then tripled: at 2.5 units
				// power is 4.5, from 4 units on it caps at 9, and within 1 unit it drops to 0.003.
				float length = Mathf.Clamp((distance.magnitude - 1),0.001f,3);
				power = length * 3;
			}

			enemyController.SetVelocity(mDirection * power,true);

			mIsJump = true;
		}

		//エフェクト（斬撃3段目）
		if (!mIsSlash && time >= (8.0f / 15.0f)) {
			Transform pb = (Transform)Resources.Load("Effects/Slash_201",typeof(Transform));
			Transform bullet = SceneManager.Instantiate(pb);
			bullet.parent = enemyController.GetTransform();
			bullet.localPosition = Vector3.forward;
			bullet.localRotation = Quaternion.identity;
			bullet.localScale = pb.localScale;
			pb = null;

			mIsSlash = true;
		}
		
		//攻撃
		if (
			!mIsAttack &&
			time >= (0.8f / 1.2f)) {
			Transform pb = (Transform)Resources.Load("Effects/Impact_001",typeof(Transform));
			Transform bullet = SceneManager.Instantiate(pb);

			// Reparenting keeps world position, so parenting to the enemy only places the impact
			// one unit ahead in enemy space; restoring the old parent then leaves it fixed in the
			// world while the enemy moves on.
			Transform parent = bullet.parent;
			bullet.parent = enemyController.GetTransform();
			bullet.localPosition = Vector3.forward;
			bullet.localRotation = Quaternion.identity;
			bullet.localScale = pb.localScale;
			bullet.parent = parent;
			pb = null;

			mIsAttack = true;

			//当たり判定
			pb = (Transform)Resources.Load("Hits/Sphere_001",typeof(Transform));
			Transform actionObject = SceneManager.Instantiate(pb);
			pb = null;

			// The hit sphere sits at the centre of the impact effect and moves with it.
			actionObject.parent = bullet;
			actionObject.localPosition = Vector3.zero;
			actionObject.localRotation = Quaternion.identity;
			actionObject.localScale = Vector3.one * 1;

			//攻撃力などの情報をセット
			((Attack)actionObject.GetComponent(typeof(Attack))).SetUp(enemy);
			//攻撃のオブジェクトが消えるまでの時間をセット、1/15は弧を描く時間
			HitController.Operation operation = new HitController.Operation();
			// The HitController destroys the sphere after 1/15 s, about 0.067 s, so it can hit
			// only briefly.
			operation.Seconds = (1.0f / 15.0f);
			operation.Object = actionObject.gameObject;
			operation.Type = HitController.OperationType.DESTROY;
			HitController hf = (HitController)actionObject.GetComponent(typeof(HitController));
			hf.SetUp(null);
			hf.AddOperation(operation);

			//移動を停止（ジャンプ中でもこの行のおかげで落ちてくる）
			enemyController.SetVelocity(Vector3.zero,false);
			mIsAttack = true;
		}
	}
	public override void Exit() {
		base.Exit();

		GetThis().GetController().SetMoveControl(false);

		//モーションのスピードを戻す
		MotionController motionController = GetThis().GetController().GetMotion();
		motionController.SetSpeed(1.0f);
	}
}
