using System;
using UnityEngine;

/// <summary>
/// åˆ—æŒ™ãƒ‡ãƒ¼ã‚¿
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

	/// <summary>ãƒªã‚½ãƒ¼ã‚¹ãƒ‡ãƒ¼ã‚¿å–å¾—</summary>
	public T_TYPE GetResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Enemies.GetResource<T_TYPE>(ID);
	}

	/// <summary>ã‚¢ã‚¤ã‚³ãƒ³ãƒªã‚½ãƒ¼ã‚¹ãƒ‡ãƒ¼ã‚¿å–å¾—</summary>
	public T_TYPE GetIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Enemies.GetIconResource<T_TYPE>(ID);
	}
}
