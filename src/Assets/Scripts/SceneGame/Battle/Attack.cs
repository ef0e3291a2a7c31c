/*
 * Applies damage when a trigger touches a unit, using the owner's attack manager for the attack
 * power and for the record of units already hit. A hit is checked with IsAttack and recorded with
 * Regist before OnAttack runs, so repeated trigger calls on the same unit do nothing until the
 * manager's record changes. OnAttack then applies drain, the hit effect, hit stop and screen
 * quake. Without a connector no hit is possible.
 */
using UnityEngine;

/// <summary>
/// 攻撃判定.
/// 
/// <note>
/// トリガーのコライダーに触れたユニットに、持ち主の攻撃管理の攻撃力でダメージを与える.
/// 同じユニットには、持ち主の攻撃管理がクリアされるまで一度しか当たらない.
/// 子のコライダーは TriggerCollider を付ければこの判定に通知される.
/// 持ち主を SetUp しない時は、自分が AttackManagerConnector ならそれが持ち主になる.
/// </note>
/// </summary>
public class Attack : TriggerController, IAttack
{
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// 攻撃の番号の発行元.
	/// </summary>
	private static int sIDCounter = 0;

	/// <summary>
	/// 攻撃力の倍率.
	/// </summary>
	public float Power = 1.0f;

	/// <summary>
	/// 当たった時のエフェクトのリソースパス. 空なら出さない.
	/// </summary>
	public string HitPath = "";

	/// <summary>
	/// 当たったユニットに与える無敵時間（秒）.
	/// </summary>
	public float Invinsible = 0.0f;

	/// <summary>
	/// Unique per instance and set in Awake, starting at 1.
	/// </summary>
	private int mID;
	private AttackManagerConnector mConnector;
	private float mHitStopSeconds;
	private Vector2 mQuake;
	private float mQuakeSeconds;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 攻撃の番号. 攻撃管理が当たったユニットを記録するキー.
	/// </summary>
	public int ID
	{
		get { return mID; }
	}

	/// <summary>
	/// 当たった時のヒットストップ（秒）を設定する.
	/// </summary>
	public void SetHitStop(float iSeconds)
	{
		mHitStopSeconds = iSeconds;
	}

	/// <summary>
	/// 当たった時の画面揺れを設定する.
	/// </summary>
	public void SetQuake(float iX, float iY, float iSeconds)
	{
		mQuake = new Vector2(iX, iY);
		mQuakeSeconds = iSeconds;
	}

	//============================================================
	// IAttack
	//============================================================
	public float GetAttack()
	{
		// For example, a manager attack of 50 with Power 1.5 gives 75.
		return mConnector.GetManager().GetAttack() * Power;
	}

	public bool IsEarth()
	{
		return mConnector.GetManager().IsEarth();
	}

	public float GetInvinsible()
	{
		return Invinsible;
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// 攻撃の持ち主を設定する.
	/// </summary>
	public void SetUp(AttackManagerConnector iConnector)
	{
		mConnector = iConnector;
	}

	/// <summary>
	/// コライダーに触れた時. ユニットに当たったら true.
	/// </summary>
	protected virtual bool OnCollider(Collider iCollider)
	{
		// Stays false until SetUp is called or this object is itself a connector.
		if(mConnector == null){ return false; }

		Rigidbody lRigidbody = iCollider.attachedRigidbody;
		if(lRigidbody == null){ return false; }

		UnitController lUnit = lRigidbody.GetComponent<UnitController>();
		if(lUnit == null){ return false; }
		if(lUnit.GetUnit() == null){ return false; }

		// The unit is registered even if OnDamage later declines the hit, so it will not be tried
		// again.
		AttackManager lManager = mConnector.GetManager();
		if(lManager.IsAttack(this, lUnit) == false){ return false; }
		lManager.Regist(this, lUnit);

		return OnAttack(lUnit);
	}

	/// <summary>
	/// ユニットに当たった時. ダメージを与えられたら true.
	/// </summary>
	protected virtual bool OnAttack(UnitController iUnit)
	{
		AttackManager lManager = mConnector.GetManager();

		float lDamage;
		if(iUnit.OnDamage(out lDamage, this) == false){ return false; }

		// 吸収
		if(lManager.IsDrain()){ lManager.SetDrain(lDamage); }

		// ヒットエフェクト
		if(string.IsNullOrEmpty(HitPath) == false){
			Transform lPrefab = (Transform)Resources.Load(HitPath, typeof(Transform));
			// The effect is created at the unit's spine and then parented to the unit, so it
			// follows the unit.
			Transform lEffect = SceneManager.Instantiate(lPrefab, iUnit.GetSpine(), Vector3.zero, Quaternion.identity);
			lEffect.parent = iUnit.GetTransform();
			lEffect.localRotation = Quaternion.identity;
			lEffect.localScale = lPrefab.localScale;
		}

		// ヒットストップ（当たった側と攻撃した側）
		if(mHitStopSeconds > 0.0f){
			// Both sides pause: the unit that was hit and, if the manager has one, the attacking
			// unit.
			iUnit.SetHitStop(mHitStopSeconds);
			UnitBase lOwner = lManager.GetUnit();
			if(lOwner != null){ lOwner.GetController().SetHitStop(mHitStopSeconds); }
		}

		// 画面揺れ
		if(mQuakeSeconds > 0.0f){
			CameraController.GetInstance().Quake(QuakeType.SINE, mQuake.x, mQuake.y, mQuakeSeconds);
		}

		return true;
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	public override void OnTriggerEnter(Collider iCollider)
	{
		// Enter and Stay share one path, so a unit already inside the trigger is hit as soon as
		// the manager allows it.
		OnCollider(iCollider);
	}

	public override void OnTriggerStay(Collider iCollider)
	{
		OnCollider(iCollider);
	}

	protected override void Awake()
	{
		base.Awake();

		mID = ++sIDCounter;
		// Subclasses that implement the connector become their own owner without calling SetUp.
		mConnector = this as AttackManagerConnector;
		mHitStopSeconds = 0.0f;
		mQuake = Vector2.zero;
		mQuakeSeconds = 0.0f;
	}
}
