/*
 * Performs a charging rush. Enter stops the enemy, turns off its contact attack and plays
 * "attack000". Until motion time 22/15 Update keeps turning the enemy toward the player; then it
 * attaches a line effect and a hit sphere sized to the enemy, sets a velocity toward the player
 * and enters the rush phase. In that phase only battle time is counted, and after mMoveSeconds the
 * state goes to IDLE; Exit destroys both objects and restores movement control, contact attack and
 * motion speed.
 */
using UnityEngine;
///<summary>
///敵のゾンビ攻撃
///</summary>
public class EnemyState_BossAttack_001 : UnitState_Base<UnitEnemy> {
	private Transform mEffect;
	private Transform mHit;
	private bool mIsRush;
	private float mSpeed;
	private float mMoveSeconds;
	private float mSeconds;

	public EnemyState_BossAttack_001() {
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

		mIsRush = false;
		mSpeed = 5.0f;
		// 5 / 5 gives 1 s, the time to cover 5 units at mSpeed.
		mMoveSeconds = 5.0f / mSpeed;
		mSeconds = 0.0f;

		enemyController.SetMoveControl(true);
		enemyController.SetVelocity(Vector3.zero,false);
		// Contact damage is off for the whole state and turned back on in Exit.
		enemyController.SetContactAttack(false);

		//モーション
		motionController.CrossFade("attack000",0.2f);
		motionController.SetSpeed(enemy.GetAttackSpeed());
	}
	public override void Update() {
		UnitEnemy enemy = GetThis();
		EnemyController enemyController = enemy.GetController();
		MotionController motionController = enemyController.GetMotion();

		// The rush ignores the motion entirely; it ends only by elapsed time, and this early
		// return keeps the spawn below from running twice.
		if (mIsRush) {
			// Checked before adding, so the switch happens on the first frame after at least 1 s
			// has built up.
			if (mSeconds >= mMoveSeconds) {
				enemy.SetChangeableAll();
				enemy.ChangeState(UnitState.IDLE);
				return;
			}
			mSeconds += BattleManager.GetDeltaTime();
			return;
		}

		Transform tf = enemyController.GetTransform();
		Vector3 direction = tf.forward;

		PlayerController player = BattleManager.GetPlayer();
		if (player != null) {
			Vector3 distance = (player.transform.position - tf.position);
			distance.y = 0.0f;
			direction = distance.normalized;
		}

		float time = motionController.GetTime();


		//開始
		if (time >= ((22.0f) / 15.0f)) {
			Transform pb = (Transform)Resources.Load("Effects/Line_002",typeof(Transform));
			mEffect = SceneManager.Instantiate(pb);
			mEffect.parent = enemyController.GetTransform();
			mEffect.localPosition = Vector3.zero;
			mEffect.localRotation = Quaternion.identity;
			mEffect.localScale = pb.localScale;
			pb = null;

			//攻撃
			pb = (Transform)Resources.Load("Hits/Sphere_001",typeof(Transform));
			mHit = SceneManager.Instantiate(pb);
			pb = null;

			float size = enemyController.GetSize();
			mHit.parent = enemyController.GetTransform();
			// The sphere is centred one size above the root and scaled to 2 * size + 0.2; with
			// size 0.5 it sits 0.5 up at scale 1.2.
			mHit.localPosition = Vector3.up * size;
			mHit.localRotation = Quaternion.identity;
			mHit.localScale = Vector3.one * (size * 2.0f + 0.2f);

			//攻撃力などの情報をセット
			Attack attack = (Attack)mHit.GetComponent(typeof(Attack));
			attack.HitPath = "Effects/Hit_200";
			attack.SetUp(enemy);

			// Uses this frame's direction, so the rush aims at where the player is at launch.
			enemyController.SetVelocity(direction * mSpeed,true);
			
			mIsRush = true;
		}
		else {
			// During the windup the enemy keeps turning to track the player.
			enemyController.SetDirection(direction);
		}
	}
	public override void Exit() {
		if (mEffect != null) {
			Object.Destroy(mEffect.gameObject);
		}
		if (mHit != null) {
			Object.Destroy(mHit.gameObject);
		}
		mEffect = null;
		mHit = null;

		EnemyController enemyController = GetThis().GetController();
		enemyController.SetMoveControl(false);
		enemyController.SetContactAttack(true);

		//モーションのスピードを戻す
		MotionController motionController = enemyController.GetMotion();
		motionController.SetSpeed(1.0f);
	}
}
