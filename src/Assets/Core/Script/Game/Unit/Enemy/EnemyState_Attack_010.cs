/*
 * Runs a two-step attack: Enter faces the enemy level toward the player, or keeps its forward,
 * stops it and plays "attack001" at attack speed. Update spawns a slash effect at motion time 0.5
 * and, at 0.7, a hit sphere in front of the enemy that removes itself shortly after; both are
 * one-shot through flags reset in Enter. Once the motion stops playing, all transitions open and
 * the unit returns to IDLE.
 */
using UnityEngine;
///<summary>
///敵の巨大剣兵「爆撃」の状態クラス
///</summary>
public class EnemyState_Attack_010 : UnitState_Base<UnitEnemy> {
	/// <summary>
	/// Flags that keep each timed spawn to once per entry, since the time threshold stays true on
	/// every later frame.
	/// </summary>
	private bool mIsSlash;
	private bool mIsAttack;

	public EnemyState_Attack_010() {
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
		//プレイヤーが存在すればプレイヤーに向けて攻撃
		mIsSlash = false;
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
		motionController.CrossFade("attack001",0.2f);
		motionController.SetSpeed(enemy.GetAttackSpeed());
	}
	public override void Update() {
		UnitEnemy enemy = GetThis();
		EnemyController enemyController = enemy.GetController();
		MotionController motionController = enemyController.GetMotion();

		//モーションが終了したら待機状態にする
		if (!motionController.IsPlaying(0.2f)) {
			enemy.SetChangeableAll();
			enemy.ChangeState(UnitState.IDLE);
			return;
		}

		float time = motionController.GetTime();

		//エフェクト（斬撃3段目）
		if (!mIsSlash && time >= (1.0f / 2.0f)) {
			Transform pb = (Transform)Resources.Load("Effects/Slash_202",typeof(Transform));
			Transform bullet = SceneManager.Instantiate(pb);

			// Reparenting keeps world position, so the effect is placed at the enemy's origin in
			// enemy space and then handed back to its original parent, staying where it was
			// spawned.
			Transform parent = bullet.parent;
			bullet.parent = enemyController.GetTransform();
			bullet.localPosition = Vector3.zero;
			bullet.localRotation = Quaternion.identity;
			bullet.localScale = pb.localScale;
			bullet.parent = parent;
			pb = null;

			mIsSlash = true;
		}
		
		//攻撃
		if (!mIsAttack && time >= (7.0f / 10.0f)) {
			Transform pb = (Transform)Resources.Load("Hits/Sphere_001",typeof(Transform));
			Transform actionObject = SceneManager.Instantiate(pb);
			pb = null;

			// Unlike the slash, the hit sphere stays parented to the enemy and follows it for its
			// short life.
			actionObject.parent = enemyController.GetTransform();
			// Centre is 0.8 forward and 0.8 up in enemy space, with a uniform local scale of 2.
			actionObject.localPosition = Vector3.forward * 0.8f + Vector3.up * 0.8f;
			actionObject.localRotation = Quaternion.identity;
			actionObject.localScale = Vector3.one * 2;

			//攻撃力などの情報をセット
			((Attack)actionObject.GetComponent(typeof(Attack))).SetUp(enemy);
			//攻撃のオブジェクトが消えるまでの時間をセット
			HitController.Operation operation = new HitController.Operation();
			// Four frames at 30 per second: 4/30 is about 0.133 s before the HitController
			// destroys the sphere.
			operation.Seconds = (1.0f / 30.0f) * 4;
			operation.Object = actionObject.gameObject;
			operation.Type = HitController.OperationType.DESTROY;
			HitController hf = (HitController)actionObject.GetComponent(typeof(HitController));
			hf.SetUp(null);
			hf.AddOperation(operation);

			mIsAttack = true;
		}
	}
	public override void Exit() {
		base.Exit();

		// Paired with SetMoveControl(true) in Enter.
		GetThis().GetController().SetMoveControl(false);

		//モーションのスピードを戻す
		MotionController motionController = GetThis().GetController().GetMotion();
		motionController.SetSpeed(1.0f);
	}
}
