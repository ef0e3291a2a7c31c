/*
 * Holds a unit's stats, HP, invincibility timer and two state machines: mFSM for the unit's body
 * state and mAI, which is updated first while AI is on. UnitController drives Update and
 * LateUpdate. Both FSMs skip their updates during hit-stop, but the invincibility timer still
 * counts down. Any non-forced state change must pass a bit mask of allowed target states, and the
 * newly entered state's OnChangeRequest then rewrites that mask. While a warp is in progress,
 * every state change is refused until FinishWarp.
 */
using UnityEngine;

public class UnitBase : AttackManagerConnector
{
	/// <summary>
	/// A timed modifier: a rate that lasts for a number of battle seconds, optionally tied to an
	/// effect object that is destroyed when the time runs out.
	/// </summary>
	public class TimeEffect
	{
		private float mSeconds;
		private float mRate;
		private Transform mEffect;

		public TimeEffect()
		{
			mSeconds = 0.0f;
			mRate = 0.0f;
			mEffect = null;
		}
		public void SetUp(float iSeconds, float iRate){ SetUp(iSeconds, iRate, null); }
		public void SetUp(float iSeconds, float iRate, Transform iEffect)
		{
			// Setting up again destroys the previous effect object first, so only one is ever
			// held.
			if(mEffect != null){
				Object.Destroy(mEffect.gameObject);
				mEffect = null;
			}
			mSeconds = iSeconds;
			mRate = iRate;
			mEffect = iEffect;
		}
		public float GetRate(){ return mRate; }
		/// <summary>
		/// Returns true only on the frame the timer reaches zero, when the rate resets to 0; a
		/// timer started at 0 or below never expires.
		/// </summary>
		public bool Update()
		{
			if(mSeconds > 0.0f){
				mSeconds = Mathf.Max(mSeconds - BattleManager.GetDeltaTime(), 0.0f);
				if(mSeconds == 0.0f){
					mRate = 0.0f;
					if(mEffect != null){
						Object.Destroy(mEffect.gameObject);
						mEffect = null;
					}
					return true;
				}
			}
			return false;
		}
	}

	private UnitController mController;
	private EL_FSM<int, UnitBase> mAI;
	private EL_FSM<int, UnitBase> mFSM;
	private AttackManager mAttackManager;
	/// <summary>
	/// Bit n set means state ID n may be entered without force; -1 sets every bit. IDs must
	/// therefore lie in 0 to 31.
	/// </summary>
	private int mChangeableFlag;
	private UnitKind mKind;
	private float mHP;
	private float mMaxHP;
	private float mAttack;
	private float mAttackSpeed;
	private float mSpeed;
	private float mRange;
	private float mEarthResist;
	private float mInvincibleSeconds;
	private bool mIsWarp;
	private bool mIsAI;
	private bool mIsNotTarget;

	public UnitBase() : this(UnitKind.OTHER){}
	public UnitBase(UnitKind iKind)
	{
		mController = null;
		mAI = new EL_FSM<int, UnitBase>().Initialize(this);
		mFSM = new EL_FSM<int, UnitBase>().Initialize(this);
		mAttackManager = new AttackManager();
		mChangeableFlag = 0;
		mKind = iKind;
		mHP = 0.0f;
		mMaxHP = 0.0f;
		mInvincibleSeconds = 0.0f;
		mIsWarp = false;
		mIsAI = true;
		mIsNotTarget = false;
		// Default states; subclasses replace entries with SwapState, as UnitDog does.
		AddState(UnitState.IDLE,     new UnitState_Idle());
		AddState(UnitState.RUN,      new UnitState_Run());
		AddState(UnitState.DAMAGE,   new UnitState_Damage());
		AddState(UnitState.DEATH,    new UnitState_Death());
		AddState(UnitState.REVIVE,   new UnitState_Revive());
		AddState(UnitState.SUMMONED, new UnitState_Summoned());
		// All bits are allowed so that the initial ChangeState to IDLE succeeds.
		SetChangeableAll();
		ChangeState(UnitState.IDLE);
	}

	public AttackManager GetManager(){ return mAttackManager; }

	public void SetUp(UnitController iController){ mController = iController; }
	public UnitController GetController(){ return mController; }
	protected T_CONTROLLER GetController<T_CONTROLLER>() where T_CONTROLLER : UnitController { return mController as T_CONTROLLER; }
	public void ResetAttackManager(){ mAttackManager.SetUp(this); }

	public UnitKind GetKind(){ return mKind; }
	public float GetHP(){ return mHP; }
	public float GetMaxHP(){ return mMaxHP; }
	public float GetAttack(){ return mAttack; }
	public float GetAttackSpeed(){ return mAttackSpeed; }
	public float GetSpeed(){ return mSpeed; }
	public float GetRange(){ return mRange; }
	public float GetEarthResist(){ return mEarthResist; }
	/// <summary>
	/// Dead means HP is exactly 0; the clamp in SetHP makes any overkill land on 0.
	/// </summary>
	public bool  IsDead(){ return mHP == 0.0f; }
	public bool  IsInvincible(){ return mInvincibleSeconds > 0.0f; }
	public bool  IsSummoned(){ return IsState(UnitState.SUMMONED); }
	/// <summary>
	/// Example with max HP 100: SetHP(-30) gives 0 and SetHP(150) gives 100.
	/// </summary>
	public virtual void SetHP(float iHP){ mHP = Mathf.Clamp(iHP, 0.0f, GetMaxHP()); }
	public void AddHP(float iHP){ SetHP(GetHP() + iHP); }
	public void SetMaxHP(float iHP){ mMaxHP = Mathf.Max(iHP, 0.0f); }
	public void AddMaxHP(float iHP){ SetMaxHP(GetMaxHP() + iHP); }
	/// <summary>
	/// Heal(0.5) with max HP 80 adds 40, clamped at the maximum.
	/// </summary>
	public void Heal(float iRate = 1.0f){ AddHP(GetMaxHP() * iRate); }
	protected void SetAttack(float iAttack){ mAttack = iAttack; }
	protected void SetAttackSpeed(float iRate){ mAttackSpeed = iRate; }
	protected void SetSpeed(float iSpeed){ mSpeed = iSpeed; }
	protected void SetRange(float iRange){ mRange = iRange; }
	protected void SetEarthResist(float iRate){ mEarthResist = iRate; }
	public void SetInvincible(float iSeconds){ mInvincibleSeconds = iSeconds; Debug.Log(iSeconds);}
	/// <summary>
	/// Keeps whichever is longer, the remaining time or the new time.
	/// </summary>
	public void SetOverInvincible(float iSeconds){ mInvincibleSeconds = Mathf.Max(iSeconds, mInvincibleSeconds); }
	public void AddInvincible(float iSeconds){ mInvincibleSeconds += iSeconds; }

	public virtual void UpdateStatus()
	{
		// Resets to base values, then heals; with max HP 0 this leaves HP at 0.
		mMaxHP = 0.0f;
		mAttack = 0.0f;
		mAttackSpeed = 1.0f;
		mSpeed = 0.0f;
		mEarthResist = 0.0f;
		Heal(1.0f);
	}

	public bool IsWarp(){ return mIsWarp; }
	public virtual bool IsWarpable()
	{
		if(IsWarp()){ return false; }
		if(IsDead()){ return false; }
		return true;
	}
	public virtual void StartWarp()
	{
		// IDLE is forced before mIsWarp is set, because ChangeState refuses all changes once the
		// unit is warping.
		GetController().SetMoveControl(false);
		ChangeState(UnitState.IDLE, true);
		mIsWarp = true;
	}
	public virtual void FinishWarp()
	{
		GetController().SetMoveControl(true);
		mIsWarp = false;
	}

	public virtual void Update()
	{
		if(GetController().IsHitStop() == false){
			if(mIsAI){ mAI.Update(); }
			mFSM.Update();
		}

		float lSeconds = BattleManager.GetDeltaTime();
		// Invincibility keeps counting down even during hit-stop.
		mInvincibleSeconds = Mathf.Max(mInvincibleSeconds - lSeconds, 0.0f);
	}
	public virtual void LateUpdate()
	{
		if(mIsAI){ mAI.LateUpdate(); }
		mFSM.LateUpdate();
	}
	public virtual void FixedUpdate()
	{
		if(mIsAI){ mAI.FixedUpdate(); }
		mFSM.FixedUpdate();
	}

	public void SetAI(bool iIs){ mIsAI = iIs; }
	public bool IsAI(){ return mIsAI; }
	public void AddAI(int iID, UnitState_Core iState){ mAI.AddState(iID, iState); }
	public bool ChangeAI(int iID){ return mAI.ChangeState(iID); }
	public void SetNotTarget(bool iIs){ mIsNotTarget = iIs; }
	public bool IsNotTarget(){ return mIsNotTarget; }

	public void ClearChangeable(){ mChangeableFlag = 0; }
	public void SetChangeableAll(){ mChangeableFlag = -1; }
	/// <summary>
	/// The boxed cast to int works only for int or for enums whose underlying type is int; other
	/// types throw.
	/// </summary>
	public bool IsChangeable<T_STATE>(T_STATE iStateID){ return IsChangeable((int)(object)iStateID); }
	public void SetChangeable<T_STATE>(T_STATE iStateID, bool iIs){ SetChangeable((int)(object)iStateID, iIs); }
	/// <summary>
	/// Example: ID 2 tests bit value 4.
	/// </summary>
	public bool IsChangeable(int iStateID){ return (mChangeableFlag & (1 << iStateID)) != 0; }
	public void SetChangeable(int iStateID, bool iIs)
	{
		int lChangeableFlag = 1 << iStateID;
		if(iIs){
			mChangeableFlag |= lChangeableFlag;
		}else{
			mChangeableFlag &= ~lChangeableFlag;
		}
	}
	public bool IsAvailableState(int iStateID){ return mFSM.IsState(iStateID); }
	/// <summary>
	/// IsState compares against the FSM's requested state, while IsAvailableState passes the ID to
	/// the FSM's own IsState.
	/// </summary>
	public bool IsState(int iStateID){ return mFSM.GetRequestState() == iStateID; }
	public bool IsAvailableState<T_STATE>(T_STATE iStateID){ return IsAvailableState((int)(object)iStateID); }
	public bool IsState<T_STATE>(T_STATE iStateID){ return IsState((int)(object)iStateID); }
	public bool ChangeState<T_STATE>(T_STATE iStateID){ return ChangeState(iStateID, false); }
	public bool ChangeState<T_STATE>(T_STATE iStateID, bool iForce){ return ChangeState(iStateID, iForce, false); }
	public bool ChangeState<T_STATE>(T_STATE iStateID, bool iForce, bool iForceSame)
	{
		if(IsWarp()){ return false; }
		int lStateID = (int)(object)iStateID;
		// Force skips only the mask check; a warp still blocks the change.
		if(iForce == false && IsChangeable(lStateID) == false){ return false; }
		bool lResult = mFSM.ChangeState(lStateID, iForceSame);
		if(lResult){
			UnitState_Core lState = mFSM.GetState(lStateID) as UnitState_Core;
			// After a successful change, the new state sets the mask that decides which states may
			// follow it.
			if(lState != null){ lState.OnChangeRequest(); }
		}
		return lResult;
	}
	protected void AddState<T_STATE>(T_STATE iStateID, UnitState_Core iState){ mFSM.AddState((int)(object)iStateID, iState); }
	protected void SwapState<T_STATE>(T_STATE iStateID, UnitState_Core iState){ mFSM.SwapState((int)(object)iStateID, iState); }
}
