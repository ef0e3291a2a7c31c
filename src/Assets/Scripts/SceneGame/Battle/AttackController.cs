/*
 * Gives a spawned attack object its own attack manager and makes the object its own connector. The
 * unit passed to SetUp supplies the attack power, while the units hit are recorded in this
 * object's manager.
 */
using UnityEngine;

/// <summary>
/// 生成したエフェクト（爆発・雷など）の攻撃判定.
/// 
/// <note>
/// 攻撃したユニットの攻撃力を使うが、当たったユニットは自分の攻撃管理に記録するので、
/// ユニットの状態が変わっても同じ相手に二度当たらない.
/// </note>
/// </summary>
public class AttackController : Attack, AttackManagerConnector
{
	//============================================================
	// VARIABLE
	//============================================================
	private AttackManager mManager;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 攻撃管理を取得する.
	/// </summary>
	public AttackManager GetManager()
	{
		return mManager;
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// 攻撃したユニットを設定する.
	/// </summary>
	public void SetUp(UnitBase iUnit)
	{
		SetUp(iUnit, 1.0f);
	}

	/// <summary>
	/// 攻撃したユニットと攻撃力の倍率を設定する.
	/// </summary>
	public void SetUp(UnitBase iUnit, float iRate)
	{
		// The default rate is 1.0.
		mManager.SetUp(iUnit, iRate);
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	protected override void Awake()
	{
		base.Awake();

		// This runs after base.Awake has set the connector to this object, and before any
		// collision can call GetManager.
		mManager = new AttackManager();
	}
}
