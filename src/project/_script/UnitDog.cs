/*
 * A party unit tied to a UnitPlayer. Its stats come from the player's data in UpdateStatus, with
 * max HP fixed at 1. It swaps in dog-specific run and attack states.
 */
using UnityEngine;

public class UnitDog : UnitBase
{
	private UnitPlayer mPlayer;
	private float mMoveRange;

	public UnitDog(UnitPlayer iPlayer) : base(UnitKind.PARTY)
	{
		mPlayer = iPlayer;
		mMoveRange = 0.0f;

		// mPlayer must already be set here, because UpdateStatus reads it.
		UpdateStatus();
		SwapState(UnitState.RUN, new DogState_Run());
		SwapState(DogState.ATTACK, new DogState_Attack());
	}

	public void SetUp(DogController iController){ SetUp(iController as UnitController); }
	protected void SetUp(UnitController iController){ base.SetUp(iController); }
	public DogController GetController(){ return base.GetController<DogController>(); }
	public UnitPlayer GetPlayer(){ return mPlayer; }
	public float GetMoveRange(){ return mMoveRange; }

	public override void UpdateStatus()
	{
		Player lPlayer = mPlayer.GetPlayer();
		// Unlike the base UpdateStatus, this does not refill HP.
		SetMaxHP(1.0f);
		SetAttack(lPlayer.GetDogAttack());
		SetAttackSpeed(lPlayer.GetDogAttackSpeed());
		SetSpeed(lPlayer.GetDogSpeed());
		SetRange(lPlayer.GetDogAttackRange());
		mMoveRange = lPlayer.GetDogMoveRange();
	}
}
