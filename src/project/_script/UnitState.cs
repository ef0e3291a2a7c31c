/*
 * Defines the unit state classes. After each successful change, the new state's OnChangeRequest
 * clears the changeable mask and then re-allows its followers: Idle and Run allow everything,
 * Damage allows Idle and Death, and Death allows only Revive. Revive re-allows Idle itself when
 * its motion ends. Entering any state resets the attack manager, and motion states cross-fade to
 * their animation.
 */
using UnityEngine;

public class UnitState_Core : EL_FSMState<int, UnitBase>
{
	/// <summary>
	/// Yields null when the unit is not a T_UNIT.
	/// </summary>
	protected T_UNIT GetThis<T_UNIT>() where T_UNIT : UnitBase { return base.GetThis() as T_UNIT; }

    public virtual void OnChangeRequest(){}
}

public class UnitState_Base<T_UNIT> : UnitState_Core where T_UNIT : UnitBase
{
	protected T_UNIT GetThis(){ return base.GetThis<T_UNIT>(); }

	public override void Enter()
	{
		base.Enter();
		GetThis().ResetAttackManager();
	}

	public override void OnChangeRequest()
	{
		GetThis().ClearChangeable();
	}
}

public class UnitState_Motion : UnitState_Base<UnitBase>
{
	private string mMotionName;
	private float mInSeconds;

	public UnitState_Motion(string iMotionName, float iInSeconds)
	{
		mMotionName = iMotionName;
		mInSeconds = iInSeconds;
	}

	public override void Enter()
	{
		base.Enter();
		MotionController lMotion = GetThis().GetController().GetMotion();
		lMotion.CrossFade(mMotionName, mInSeconds);
	}
}

public class UnitState_OnceMotion : UnitState_Motion
{
	private float mOutSeconds;
	private UnitState mNextState;

	public UnitState_OnceMotion(string iMotionName, float iInSeconds, float iOutSeconds, UnitState iNextState) : base(iMotionName, iInSeconds)
	{
		mOutSeconds = iOutSeconds;
		mNextState = iNextState;
	}

	public override void Update()
	{
		MotionController lMotion = GetThis().GetController().GetMotion();
		// The next state is allowed explicitly first, because this state's OnChangeRequest cleared
		// the mask.
		if(lMotion.IsPlaying(mOutSeconds) == false){
			GetThis().SetChangeable(mNextState, true);
			GetThis().ChangeState(mNextState);
		}
	}
}

public class UnitState_Idle : UnitState_Motion
{
	public UnitState_Idle() : base("idling000", 0.3f){}

	public override void OnChangeRequest()
	{
		base.OnChangeRequest();
		GetThis().SetChangeableAll();
	}
}

public class UnitState_Run : UnitState_Motion
{
	public UnitState_Run() : base("run000", 0.3f){}

	public override void OnChangeRequest()
	{
		base.OnChangeRequest();
		GetThis().SetChangeableAll();
	}
}

public class UnitState_Damage : UnitState_Base<UnitBase>
{
	public override void Update()
	{
		// Damage lasts for a single update, then returns to Idle.
		GetThis().ChangeState(UnitState.IDLE);
	}

	public override void OnChangeRequest()
	{
		base.OnChangeRequest();
		GetThis().SetChangeable(UnitState.IDLE, true);
		GetThis().SetChangeable(UnitState.DEATH, true);
	}
}

public class UnitState_Death : UnitState_Motion
{
	public UnitState_Death() : base("death000", 0.3f){}

	public override void OnChangeRequest()
	{
		base.OnChangeRequest();
		GetThis().SetChangeable(UnitState.REVIVE, true);
	}
}

public class UnitState_Revive : UnitState_OnceMotion
{
	public UnitState_Revive() : base("revive000", 0.3f, 0.3f, UnitState.IDLE){}
}

public class UnitState_Summoned : UnitState_Idle
{
	public override void Enter()
	{
		base.Enter();
		// Grants at least 100 seconds of invincibility; Exit sets it to 0, which also ends
		// invincibility granted from anywhere else.
		GetThis().SetOverInvincible(100);
	}
	public override void Exit()
	{
		base.Exit();
		GetThis().SetInvincible(0);
	}
}
