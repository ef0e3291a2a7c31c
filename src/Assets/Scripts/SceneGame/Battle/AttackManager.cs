/*
 * Tracks one attacker's strength and which units each attack has already hit. Strength comes
 * either from a bound UnitBase or from a fixed number, and is scaled by a rate. Hits are recorded
 * per attack ID with Regist and checked with IsAttack. Every SetUp overload empties that record
 * through Clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackManager : AttackManagerConnector
{
	private UnitBase mUnit;
	private float mAttack;
	private float mAttackRate;
	private float mDrainRate;
	private bool mIsEarth;

	/// <summary>
	/// Maps an attack ID to the units it has hit, so one attack passes IsAttack for a given unit
	/// only once until Clear runs.
	/// </summary>
	private Dictionary<int, HashSet<UnitController>> mAttackMap;

	public AttackManager()
	{
		this.mUnit = null;
		this.mAttack = 0.0f;
		this.mAttackRate = 1.0f;
		this.mDrainRate = 0.0f;
		this.mIsEarth = false;

		this.mAttackMap = new Dictionary<int, HashSet<UnitController>>();
	}

	public AttackManager GetManager()
	{
		return this;
	}

	public UnitBase GetUnit()
	{
		return this.mUnit;
	}

	public virtual float GetAttackBase()
	{
		return (mUnit != null) ? mUnit.GetAttack() : mAttack;
	}

	public float GetAttack()
	{
		// For example, a base of 10 with a rate of 1.5 gives 15.
		return this.GetAttackBase() * this.mAttackRate;
	}

	public bool IsDrain()
	{
		return (mUnit != null) ? (mDrainRate > 0.0f) : false;
	}

	/// <summary>
	/// Heals the bound unit by the damage times the drain rate, so 20 damage at a rate of 0.25
	/// restores 5 HP.
	/// </summary>
	public void SetDrain(float iDamage)
	{
		this.mUnit.AddHP(iDamage * this.mDrainRate);
	}

	public void SetUp(UnitBase iUnit)
	{
		SetUp(iUnit, 1.0f);
	}

	public void SetUp(UnitBase iUnit, float iAttackRate)
	{
		SetUp(iUnit, iAttackRate, 0.0f);
	}

	public void SetUp(UnitBase iUnit, float iAttackRate, float iDrainRate)
	{
		this.mUnit = iUnit;
		this.mAttack = 0.0f;
		this.mAttackRate = iAttackRate;
		this.mDrainRate = iDrainRate;
		this.Clear();
	}

	public void SetUp(float iAttack)
	{
		SetUp(iAttack, 1.0f);
	}

	public void SetUp(float iAttack, float iAttackRate)
	{
		SetUp(iAttack, iAttackRate, 0.0f);
	}

	public void SetUp(float iAttack, float iAttackRate, float iDrainRate)
	{
		this.mUnit = null;
		this.mAttack = iAttack;
		this.mAttackRate = iAttackRate;
		this.mDrainRate = iDrainRate;
		this.Clear();
	}

	public void Clear()
	{
		foreach(HashSet<UnitController> aSet in mAttackMap.Values)
		{
			aSet.Clear();
		}

		this.mAttackMap.Clear();
	}

	public void Regist(Attack iAttack, UnitController iUnit)
	{
		HashSet<UnitController> aSet = (mAttackMap.ContainsKey(iAttack.ID)) ? mAttackMap[iAttack.ID] : null;

		if(aSet == null)
		{
			aSet = new HashSet<UnitController>();
			this.mAttackMap.Add(iAttack.ID, aSet);
		}

		aSet.Add(iUnit);
	}

	/// <summary>
	/// Refuses units of the same kind as the bound unit, then allows any unit not yet registered
	/// under this attack's ID.
	/// </summary>
	public bool IsAttack(Attack iAttack, UnitController iUnit)
	{
		if(this.mUnit != null && this.mUnit.GetKind() == iUnit.GetUnit().GetKind())
		{
			return false;
		}

		if(!this.mAttackMap.ContainsKey(iAttack.ID))
		{
			return true;
		}

		if(!this.mAttackMap[iAttack.ID].Contains(iUnit))
		{
			return true;
		}

		return false;
	}

	public void SetEarth(bool iIs)
	{
		this.mIsEarth = iIs;
	}

	public bool IsEarth()
	{
		return this.mIsEarth;
	}
}
