/*
 * Summons five times, one second of battle time apart. Enter resets the counters and plays
 * "attack000"; each Update spawns a summon effect at a random point around the enemy whenever
 * elapsed time reaches the span times the count done so far. After the fifth spawn the state opens
 * all transitions and goes to IDLE.
 */
using UnityEngine;
///<summary>
///敵の召喚士の召喚
///</summary>
public class EnemyState_Summon : UnitState_Base<UnitEnemy> {
	private int mSummonCount;
	private float mSummonSpan;
	private int mCount;
	private float mSeconds;

	public EnemyState_Summon() {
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

		mSummonCount = 5;
		mSummonSpan = 1;
		mCount = 0;
		mSeconds = 0.0f;

		//モーション
		motionController.CrossFade("attack000",(0.4f / 3.0f));
	}
	public override void Update() {
		// With span 1 the spawns fall at 0, 1, 2, 3 and 4 s; the first comes on the first Update
		// because time is added after the check.
		if (mSeconds >= mSummonSpan * mCount) {
			UnitEnemy enemy = GetThis();
			EnemyController enemyController = enemy.GetController();

			Transform tf = enemyController.GetTransform();
			Vector3 position = tf.position;
			// Random yaw over a full circle, at the enemy's size in distance from its centre, at
			// the enemy's height.
			position += (Quaternion.Euler(0,Random.Range(0.0f,360.0f),0) * (Vector3.forward * enemyController.GetSize()));
			Transform pb = (Transform)Resources.Load("Effects/Summon_001",typeof(Transform));
			//パーティクル
			Transform effect = SceneManager.Instantiate(pb,null,position,Quaternion.identity);
			pb = null;

			//召喚
			SummonController sc = (SummonController)effect.GetComponent(typeof(SummonController));
			sc.SetUp(3);
			
			mCount ++;
			if (mCount >= mSummonCount) {
				enemy.SetChangeableAll();
				enemy.ChangeState(UnitState.IDLE);
				return;
			}
		}
		mSeconds += BattleManager.GetDeltaTime();
	}
}
