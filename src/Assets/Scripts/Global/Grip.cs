/*
 * Data record for one grip: price, attack speed and dog attack stats, and build materials. Its
 * resource lookups pass this grip's ID to Grips. The unlock and new flags are runtime state that
 * GameData sets from save data; as private fields, Unity does not serialize them.
 */
using UnityEngine;

[System.Serializable]
public class Grip : EL_IDMapValue<int>
{
	public int ID;
	public Localize.String Name;                // 名前
	public Localize.String Description;        // 説明
	public int Price;                           // 価格
	public float AttackSpeed;                   // 攻撃速度
	public float AttackSpeedRate;               // 攻撃速度倍率
	public float DogAttack;                     // 犬の攻撃力
	public float DogAttackRate;                 // 犬の攻撃力倍率
	public BuildMaterial[] Materials;           // 素材
	private bool mIsUnlocked;
	private bool mIsNew;

	public int GetID()
	{
		return ID;
	}
	
	public T_TYPE GetResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Grips.GetResource<T_TYPE>(ID);
	}

	public T_TYPE GetResource<T_TYPE>(Player.Class iClass) where T_TYPE : UnityEngine.Object
	{
		return Grips.GetResource<T_TYPE>(ID, iClass);
	}
	
	public T_TYPE GetIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Grips.GetIconResource<T_TYPE>(ID);
	}
	
	public T_TYPE GetDogResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Grips.GetDogResource<T_TYPE>(ID);
	}
	
	public void SetUnlocked(bool iIs)
	{
		mIsUnlocked = iIs;
	}
	
	public bool IsUnlocked()
	{
		// The debug unlock-all switch overrides the stored flag. GameData.Save clears that switch
		// while writing, so the real flag gets saved.
		return mIsUnlocked || GameDebug.IsUnlockAll();
	}
	
	public void SetNew(bool iIs)
	{
		mIsNew = iIs;
	}
	
	public bool IsNew()
	{
		return mIsNew;
	}
}
