/*
 * Serializable enemy record imported as data. GetID lets the ID map key it, and both resource
 * getters delegate to Enemies with this enemy's ID, so the asset paths follow the ID alone.
 */
using System;
using UnityEngine;

/// <summary>
/// 列挙データ
/// </summary>
[Serializable]
public class Enemy : EL_IDMapValue<int>
{
	[Serializable]
	public class DropItem
	{
		public int ID;
		public float Rate;
	}

	public int ID;
	public Localize.String Name;
	public Localize.String Description;
	public int Soul;
	public float HP;
	public float ContactDamage;
	public float Speed;
	public float Attack;
	public float AttackSpeed;
	public float Range;
	public DropItem[] DropItems;
	
	public int GetID()
	{
		return ID;
	}

	/// <summary>リソースデータ取得</summary>
	public T_TYPE GetResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Enemies.GetResource<T_TYPE>(ID);
	}

	/// <summary>アイコンリソースデータ取得</summary>
	public T_TYPE GetIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Enemies.GetIconResource<T_TYPE>(ID);
	}
}
