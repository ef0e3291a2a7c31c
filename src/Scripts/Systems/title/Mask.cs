/*
 * Holds one mask's table data and its mutable unlocked and new flags, and passes resource lookups
 * to Masks using this mask's ID.
 */
using UnityEngine;

//! マスク情報
[System.Serializable]
public class Mask : EL_IDMapValue<int>
{
	//! 恒常データ
	public int ID;
	public Localize.String Name;
	public Localize.String Description;
	public int Price;
	public float Speed;
	public float SpeedRate;
	public BuildMaterial[] Materials;

	//! 変動データ
	bool mIsUnlocked;
	bool mIsNew;

	//! IDを取得する
	public int GetID () { return ID; }
	public T_TYPE GetResource<T_TYPE> () where T_TYPE : Object { return Masks.GetResource<T_TYPE>(ID); }
	public T_TYPE GetResource<T_TYPE> ( Player.Class iClass ) where T_TYPE : Object { return Masks.GetResource<T_TYPE>(ID,iClass); }
	public T_TYPE GetIconResource<T_TYPE> () where T_TYPE : Object { return Masks.GetIconResource<T_TYPE>(ID); }

	//! アンロック状態を設定する
	public void SetUnlocked ( bool iIs ) { mIsUnlocked = iIs; }
	/// <summary>
	/// Returns true whenever GameDebug.IsUnlockAll() is true, regardless of the stored flag.
	/// </summary>
	public bool IsUnlocked () { return mIsUnlocked || GameDebug.IsUnlockAll(); }

	//! 新規状態を設定する
	public void SetNew ( bool iIs ) { mIsNew = iIs; }
	public bool IsNew () { return mIsNew; }
}
