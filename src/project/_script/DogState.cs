/*
 * Runs the dog's movement through a NavMeshAgent, which is switched on only while this run state
 * is active and switched off again on exit.
 */
using UnityEngine;

public class DogState_Run : UnitState_Run
{
	private UnitDog mUnit;
	private NavMeshAgent mAgent;

	public override void Enter()
	{
		base.Enter();
		mUnit = GetThis<UnitDog>();
		mAgent = mUnit.GetController().GetAgent();
		mAgent.enabled = true;
		mAgent.speed = mUnit.GetSpeed();
		// Turn speed uses the shared controller default of 1080 degrees per second.
		mAgent.angularSpeed = UnitController.DEFAULT_TURN_SPEED;
	}

	public override void Update()
	{
		base.Update();
		UnitPlayer lPlayer = mUnit.GetPlayer();
		float lSpeed = mUnit.GetSpeed();
		float lPlayerSpeed = lPlayer.GetSpeed();
		EnemyController lEnemy = mUnit.GetController().GetTargetEnemy();
		// With a target enemy the dog uses its own speed. Otherwise it takes the lower of its own
		// and the player's, e.g. dog 6 and player 4 gives 4.
		mAgent.speed = lEnemy != null || lSpeed < lPlayerSpeed ? lSpeed : lPlayerSpeed;
	}

	public override void Exit()
	{
		base.Exit();
		mAgent.Stop();
		mAgent.enabled = false;
	}
}
