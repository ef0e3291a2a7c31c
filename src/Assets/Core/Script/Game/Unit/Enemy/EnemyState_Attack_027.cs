/*
 * Fires a charged beam. Enter faces the enemy level toward the player, stops it and crossfades
 * "attack000" at attack speed. At motion time 8/30 Update spawns a charge effect at the
 * "EffLocate000" point of the enemy; at 11/12 it spawns a beam at that charge, detaches both and
 * sets the beam up with the enemy's range. Unlike the similar shots, the state waits for
 * IsPlaying() with no argument before returning to IDLE.
 */
using UnityEngine;
///<summary>
///敵の銃使い基礎攻撃の状態クラス
///</summary>
public class EnemyState_Attack_027 : UnitState_Base<UnitEnemy> {
	private Transform mCharge;
	private bool mIsCharge;
	private bool mIsAttack;

	public EnemyState_Attack_027() {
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

		if (player != null) {
			Vector3 distance = (player.transform.position - tf.position);
			distance.y = 0.0f;
			direction = distance.normalized;
		}

		enemyController.SetMoveControl(true);

		enemyController.SetVelocity(Vector3.zero,false);

		enemyController.SetDirection(direction);

		//モーション
		motionController.CrossFade("attack000",(0.4f / 3.0f));
		motionController.SetSpeed(enemy.GetAttackSpeed());
	}
	public override void Update() {
		UnitEnemy enemy = GetThis();
		EnemyController enemyController = enemy.GetController();
		MotionController motionController = enemyController.GetMotion();

		//モーションが終了したら待機状態にする
		if (!motionController.IsPlaying()) {
			enemy.SetChangeableAll();
			enemy.ChangeState(UnitState.IDLE);
			return;
		}

		float time = motionController.GetTime();

		//チャージ開始
		if (!mIsCharge && time >= ((8.0f / 30.0f))) {
			Transform pb = (Transform)Resources.Load("Effects/Charge_001",typeof(Transform));
			mCharge = SceneManager.Instantiate(pb);
			// Reparenting keeps world position, so the charge is placed at the "EffLocate000"
			// point, then moved under the enemy root where its rotation and scale are set relative
			// to the enemy.
			mCharge.parent = enemyController.GetTransform("EffLocate000");
			mCharge.localPosition = Vector3.zero;
			mCharge.parent = enemyController.GetTransform();
			mCharge.localRotation = Quaternion.identity;
			mCharge.localScale = pb.localScale;
			pb = null;

			mIsCharge = true;
		}

		//攻撃
		if (!mIsAttack && time >= ((11.0f / 12.0f))) {
			Transform pb = (Transform)Resources.Load("Bullets/Beam_001",typeof(Transform));
			Transform bullet = SceneManager.Instantiate(pb);

			// Under mCharge the beam takes the charge's position and rotation, under the enemy its
			// scale is set in enemy space, then beam and charge return to the original parent and
			// stay put.
			Transform parent = bullet.parent;
			bullet.parent = mCharge;
			bullet.localPosition = Vector3.zero;
			bullet.localRotation = Quaternion.identity;
			bullet.parent = enemyController.GetTransform();
			bullet.localScale = pb.localScale;
			bullet.parent = parent;
			mCharge.parent = parent;
			pb = null;

			((BulletController)bullet.GetComponent(typeof(BulletController))).SetUp(enemy,enemy.GetRange(),3,1);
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
