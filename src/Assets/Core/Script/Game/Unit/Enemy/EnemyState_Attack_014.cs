/*
 * Fires a fan of three bombs at the player. Enter keeps the full vector to the player, height and
 * length included, plus a level unit facing, stops the enemy and plays "attack001". At motion time
 * 11/30 Update spawns three bomb effects stacked on the enemy's left and gives each the stored
 * vector rotated about the vertical axis. The state returns to IDLE once the motion ends.
 */
using UnityEngine;
///<summary>
///敵の巨大剣兵「爆撃」の状態クラス
///</summary>
public class EnemyState_Attack_014 : UnitState_Base<UnitEnemy> {
	private string mArrowName;
	/// <summary>
	/// Raw vector from enemy to player at entry, not normalized, later handed to each bomb; with no
	/// player it is the enemy's unit forward.
	/// </summary>
	private Vector3 mToPlayer;
	private Vector3 mDirection;
	private bool mIsAttack;

	public EnemyState_Attack_014() {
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
		mToPlayer = tf.forward;
		mDirection = mToPlayer;
		mIsAttack = false;

		if (player != null) {
			mToPlayer = player.transform.position - tf.position;
			mDirection = mToPlayer;
			// Only the facing is flattened and normalized; mToPlayer keeps its height difference.
			mDirection.y = 0.0f;
			mDirection.Normalize();
		}

		enemyController.SetMoveControl(true);

		enemyController.SetVelocity(Vector3.zero,false);

		enemyController.SetDirection(mDirection);

		//モーション
		motionController.CrossFade("attack001",0.2f);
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

		//攻撃
		if (!mIsAttack && time >= (11.0f / 30.0f)) {
			for(int i = 0; i < 3; ++i) {
				//エフェクト
				Transform pb = (Transform)Resources.Load("Effects/Bomb_001",typeof(Transform));
				Transform bullet = SceneManager.Instantiate(pb);

				Transform parent = bullet.parent;
				bullet.parent = enemyController.GetTransform();
				// Placed 0.5 left and 0.3, 0.6 and 0.9 up in enemy space for i = 0, 1, 2;
				// reparenting keeps that world position when the original parent is restored.
				bullet.localPosition = Vector3.left * (0.5f) + Vector3.up * (0.3f * (i + 1));
				bullet.localRotation = Quaternion.identity;
				bullet.localScale = pb.localScale;
				bullet.parent = parent;
				pb = null;

				BombController bombController = (BombController)bullet.GetComponent(typeof(BombController));
				// Yaw of -10 + 20i gives -10, +10 and +30 degrees, so the fan is not centred on
				// the player.
				bombController.SetUp(enemy,Quaternion.Euler(0.0f,-10.0f + (10.0f * 2) * i,0.0f) * mToPlayer);
			}
			mIsAttack = true;
		}
	}
	public override void Exit() {
		// Returns movement control and motion speed to their defaults set aside in Enter.
		GetThis().GetController().SetMoveControl(false);

		//モーションのスピードを戻す
		MotionController motionController = GetThis().GetController().GetMotion();
		motionController.SetSpeed(1.0f);
	}
}
