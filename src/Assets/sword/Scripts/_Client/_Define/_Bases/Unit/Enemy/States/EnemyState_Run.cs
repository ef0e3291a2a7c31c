/*
 * Runs an enemy's movement state on a NavMeshAgent, which is enabled only between Enter and Exit.
 */
using UnityEngine;

/******************************************
 *	敵ユニット：移動状態
 ******************************************/
public class EnemyState_Run : UnitState_Run
{
	/**
	 * ユニット
	 */
	private UnitEnemy mUnit;

	/**
	 * 移動計算クラス
	 */
	private NavMeshAgent mAgent;

	/**
	 * 状態に入る瞬間にのみ呼ばれる
	 */
	public override void Enter()
	{
		// 基底処理
		base.Enter();

		// ユニット、エージェント取得
		mUnit = GetThis<UnitEnemy>();
		// The agent is cached here. Update reapplies the unit speed every frame, so speed changes
		// take effect while running.
		mAgent = mUnit.GetController().GetAgent();

		// 動作再開
		mAgent.enabled = true;
		
		// 最高速度に
		mAgent.speed = mUnit.GetSpeed();
	}

	/**
	 * 更新
	 */
	public override void Update()
	{
		// 基底処理
		base.Update();
		
		// 最高速度に
		mAgent.speed = mUnit.GetSpeed();
	}

	/**
	 * 状態を抜ける時に呼ばれる
	 */
	public override void Exit()
	{
		// 基底処理
		base.Exit();

		// 動作停止
		mAgent.enabled = false;
	}
}
