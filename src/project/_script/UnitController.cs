/*
 * A MonoBehaviour that moves and animates one UnitBase. Each frame it runs the unit's logic.
 * Unless in hit-stop, it then applies the stored velocity, turns toward the stored direction (both
 * only while move control is on) and eases the scale. Hit-stop freezes the motion speed and
 * restores it when the timer ends. OnDamage reduces the unit's HP and picks the Damage or Death
 * state. FixedUpdate removes horizontal physics velocity, and touching the ground while warping
 * ends the warp. Until SetUp binds a unit, Update and LateUpdate do nothing.
 */
using UnityEngine;

[RequireComponent(typeof(MotionController))]
public class UnitController : MonoBehaviour
{
	public const float DEFAULT_TURN_SPEED = 360.0f * 3.0f;
	private const int MOVE_CHECK_COUNT = 8;
	private const float RAYCAST_BASE_HEIGHT = 50.0f;
	private const float RAYCAST_DISTANCE = 100.0f;

	private Transform mTransform;
	private Rigidbody mRigidbody;
	private Transform mSpine;
	private MotionController mMotion;
	private UnitBase mUnitBase;
	private float mSize;
	private float mHeight;
	private bool mMoveControl;
	private Vector3 mDirection;
	private float mTurnSpeed;
	private Vector3 mVelocity;
	private Vector3 mScaleBase;
	private Vector3 mScale;
	private Vector3 mScaleMove;
	private Vector3 mScaleTarget;
	private float mScaleSpeed;
	private float mHitStopSeconds;
	private float mBackupMotionSpeed;

	public Transform GetTransform(){ return mTransform; }
	public Rigidbody GetRigidbody(){ return mRigidbody; }
	public void SetSpine(Transform iSpine){ mSpine = iSpine; }
	public Transform GetSpine(){ return mSpine; }
	public MotionController GetMotion(){ return mMotion; }
	public UnitBase GetUnit(){ return mUnitBase; }
	public float GetSize(){ return mSize; }
	public float GetHeight(){ return mHeight; }
	public Vector3 GetDirection(){ return mDirection; }
	public float GetTurnSpeed(){ return mTurnSpeed; }
	public Vector3 GetVelocity(){ return mVelocity; }
	public void SetScale(Vector3 iScale){ mScale = iScale; }
	public Vector3 GetScale(){ return mScale; }
	public T_UNIT GetUnit<T_UNIT>() where T_UNIT : UnitBase { return mUnitBase as T_UNIT; }

	public virtual void SetVisible(bool iIs)
	{
		foreach(Renderer lRenderer in GetComponentsInChildren<Renderer>()){
			lRenderer.enabled = iIs;
		}
	}

	public void SetMoveControl(bool iIs)
	{
		// Velocity is cleared only on a real change, and only for non-kinematic bodies.
		if(mMoveControl == iIs){ return; }
		mMoveControl = iIs;
		if(mRigidbody.isKinematic == false){
			mRigidbody.velocity = Vector3.zero;
		}
	}
	public void SetVelocity(Vector3 iVelocity, bool iIsSetDirection = true)
	{
		mVelocity = iVelocity;
		// A zero velocity keeps the last direction, so the unit keeps facing the same way when it
		// stops.
		if(iIsSetDirection && mVelocity != Vector3.zero){ SetDirection(mVelocity); }
	}
	public void SetDirection(Vector3 iDirection)
	{
		mDirection = iDirection;
		// The direction is flattened onto the ground plane; a purely vertical input becomes zero
		// after normalising.
		mDirection.y = 0.0f;
		mDirection.Normalize();
	}
	public void SetScale(Vector3 iScale, float iSpeed)
	{
		mScaleTarget = iScale;
		mScaleSpeed = iSpeed;
	}

	public void SetHitStop(float iSeconds)
	{
		// During an active hit-stop the live motion speed is already 0, so the saved speed is kept
		// instead of being overwritten with 0.
		float lSpeed = IsHitStop() ? mBackupMotionSpeed : GetMotion().GetSpeed();
		// Hit-stop can only be extended, never shortened; SetHitStop(0) with no hit-stop running
		// does nothing.
		mHitStopSeconds = Mathf.Max(mHitStopSeconds, iSeconds);
		if(IsHitStop()){
			GetMotion().SetSpeed(0.0f);
			mBackupMotionSpeed = lSpeed;
		}
	}
	public bool IsHitStop(){ return mHitStopSeconds > 0.0f; }

	public bool OnDamage(IAttack iAttack){ float lDamage; return OnDamage(out lDamage, iAttack); }
	public virtual bool OnDamage(out float oDamage, IAttack iAttack)
	{
		oDamage = 0.0f;
		if(mUnitBase.IsWarp()){ return false; }
		if(mUnitBase.IsInvincible()){ return false; }
		if(mUnitBase.IsDead()){ return false; }

		float lAttack = iAttack.GetAttack();
		if(iAttack.IsEarth() != false){
			// Example: attack 50 with earth resist 0.3 gives 35; any resist of 1 or more gives 0.
			lAttack *= Mathf.Max(1.0f - mUnitBase.GetEarthResist(), 0.0f);
		}
		float lHP = mUnitBase.GetHP();
		mUnitBase.AddHP(-lAttack);
		// The damage reported is the HP actually lost after clamping; e.g. HP 10 hit by 35 reports
		// 10.
		oDamage = lAttack = lHP - mUnitBase.GetHP();
		if(mUnitBase.IsDead() == false){
			// Zero damage leaves the state unchanged, and DEATH is forced past the changeable
			// mask. An accepted hit returns true even when it did 0 damage.
			if(lAttack > 0.0f){ mUnitBase.ChangeState(UnitState.DAMAGE); }
		}else{
			mUnitBase.ChangeState(UnitState.DEATH, true);
		}
		if(lAttack > 0.0f){ SoundManager.Play(SE.ATTACK_ACCEPTED); }

		return true;
	}

	public Transform GetTransform(string iName)
	{
		foreach(Transform lTransform in mTransform.GetComponentsInChildren<Transform>()){
			if(lTransform.name == iName){ return lTransform; }
		}
		// Falls back to the root when no transform has the name.
		return mTransform;
	}

	protected void SetUp(UnitBase iUnitBase, LayerMask iGroundMask)
	{
		mUnitBase = iUnitBase;
		mScaleBase = mTransform.localScale;
		// The search runs only if SetSpine has not already changed the spine. It takes the first
		// transform whose name ends in "_Spine1".
		if(mSpine == mTransform){
			string lName = "_Spine1";
			int lLength = lName.Length;
			foreach(Transform lTransform in mTransform.GetComponentsInChildren<Transform>()){
				string lPath = lTransform.name;
				int lPathLength = lPath.Length;
				if(lPathLength >= lLength){
					if(lPath.Substring(lPathLength - lLength) == lName){
						mSpine = lTransform;
						break;
					}
				}
			}
		}
		UpdatePosition();
	}

	protected virtual void Awake()
	{
		mTransform = transform;
		mRigidbody = rigidbody;
		mSpine = mTransform;
		mMotion = GetComponent<MotionController>();
		mUnitBase = null;
		mSize = 0.0f;
		mHeight = 0.0f;
		mMoveControl = true;
		mDirection = Vector3.forward;
		mTurnSpeed = DEFAULT_TURN_SPEED;
		mVelocity = Vector3.zero;
		mScaleBase = Vector3.one;
		mScale = Vector3.one;
		mScaleMove = Vector3.one;
		mScaleTarget = Vector3.one;
		mScaleSpeed = 0.0f;
		mHitStopSeconds = 0.0f;
		mBackupMotionSpeed = 0.0f;

		CapsuleCollider lCapsuleCollider = GetComponent<CapsuleCollider>();
		if(lCapsuleCollider != null){
			mSize = lCapsuleCollider.radius;
			mHeight = lCapsuleCollider.height;
		}

		// Outside the battle scene the body is kinematic, so FixedUpdate and SetMoveControl leave
		// its velocity alone.
		if(SceneManager.GetCurrentScene() != Game.Scene.BATTLE){
			mRigidbody.isKinematic = true;
		}
	}
	protected virtual void Update()
	{
		if(mUnitBase == null){ return; }
		mUnitBase.Update();

		if(IsHitStop() == false){
			if(mMoveControl != false){
				UpdatePosition();
				UpdateDirection();
			}
			UpdateScale();
		}
		// The timer runs down after movement; on the frame it reaches zero, the saved motion speed
		// is restored.
		if(mHitStopSeconds > 0.0f){
			mHitStopSeconds = Mathf.Max(mHitStopSeconds - BattleManager.GetDeltaTime(), 0.0f);
			if(IsHitStop() == false){
				GetMotion().SetSpeed(mBackupMotionSpeed);
			}
		}
	}
	protected virtual void LateUpdate()
	{
		if(mUnitBase == null){ return; }
		mUnitBase.LateUpdate();
	}
	protected virtual void FixedUpdate()
	{
		// Zeroes horizontal velocity each physics step, so only vertical motion comes from physics
		// and UpdatePosition does the horizontal moving.
		if(mRigidbody.isKinematic){ return; }
		Vector3 lVelocity = mRigidbody.velocity;
		lVelocity.x = 0.0f;
		lVelocity.z = 0.0f;
		mRigidbody.velocity = lVelocity;
		mRigidbody.angularVelocity = Vector3.zero;
	}
	private void OnCollisionEnter(Collision iCollision)
	{
		if(mUnitBase == null){ return; }
		if(mUnitBase.IsWarp() == false){ return; }

		GameObject lHitObject = iCollision.gameObject;
		// Tests the bit for the hit object's layer against the ground layers.
		if(((1 << lHitObject.layer) & Game.GetLayerMask(Game.Layer.GROUND, Game.Layer.GROUND_PLAYER)) != 0){
			mUnitBase.FinishWarp();
		}
	}

	private void UpdatePosition()
	{
		Vector3 lMove = mVelocity * BattleManager.GetDeltaTime();
		Vector3 lPosition = mTransform.position;
		Vector3 lMovedPosition = lPosition + lMove;
		mTransform.position = lMovedPosition;
	}
	private void UpdateDirection()
	{
		Vector3 lNow = mTransform.forward;
		float lDot = Vector3.Dot(lNow, mDirection);
		// Maps the dot product linearly to an angle rather than by arccos: 1 gives 0, 0 gives 90
		// and -1 gives 180 degrees.
		float lAngle = (lDot - 1.0f) * -0.5f * Mathf.PI * Mathf.Rad2Deg;
		float lTurn = mTurnSpeed * BattleManager.GetDeltaTime();
		// The turn is capped per frame; e.g. 1080 times 0.016 seconds is about 17.3 degrees.
		if(lAngle > lTurn){ lAngle = lTurn; }
		// The sign of the cross product's y picks the shorter way round.
		if(Vector3.Cross(lNow, mDirection).y < 0.0f){ lAngle *= -1.0f; }
		mTransform.rotation = Quaternion.AngleAxis(lAngle, Vector3.up) * mTransform.rotation;
	}
	private void UpdateScale()
	{
		Vector3 lScale = mScaleTarget - mScaleMove;
		float lSpeed = mScaleSpeed * BattleManager.GetDeltaTime();
		// Snaps to the target when it is within one step, so the scale never overshoots.
		if(lScale.sqrMagnitude <= lSpeed * lSpeed){
			mScaleMove = mScaleTarget;
		}else{
			mScaleMove += lScale.normalized * lSpeed;
		}
		// Final scale per axis is base times eased scale times the manual scale.
		Vector3 lNextScale = mScaleBase;
		lNextScale.x *= mScaleMove.x * mScale.x;
		lNextScale.y *= mScaleMove.y * mScale.y;
		lNextScale.z *= mScaleMove.z * mScale.z;
		mTransform.localScale = lNextScale;
	}
}
