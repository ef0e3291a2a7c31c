/*
 * Defines blade data and, in Blades, derived from XMLImportSingleton, looks up blades and their
 * assets by ID. Initialize copies the imported List into static storage, which GetBlades and
 * GetBlade read, so it must run before them. Resource paths are built from format strings and
 * loaded with Resources.Load.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Blade : EL_IDMapValue<int>
{
	public int ID;
	public Localize.String Name;
	public Localize.String Description;
	public int Price;
	public float Attack;
	public float AttackRate;
	public BuildMaterial[] Materials;

	private bool mIsUnlocked;
	private bool mIsNew;

	public int GetID()
	{
		return ID;
	}

	public T_TYPE GetResource<T_TYPE>() where T_TYPE : Object
	{
		return Blades.GetResource<T_TYPE>(ID);
	}

	public T_TYPE GetResource<T_TYPE>(Player.Class iClass) where T_TYPE : Object
	{
		return Blades.GetResource<T_TYPE>(ID, iClass);
	}

	public T_TYPE GetIconResource<T_TYPE>() where T_TYPE : Object
	{
		return Blades.GetIconResource<T_TYPE>(ID);
	}

	public void SetUnlocked(bool iIs)
	{
		this.mIsUnlocked = iIs;
	}

	public bool IsUnlocked()
	{
		// The debug unlock-all switch makes every blade count as unlocked without changing the
		// stored flag.
		return (mIsUnlocked || GameDebug.IsUnlockAll());
	}

	public void SetNew(bool iIs)
	{
		this.mIsNew = iIs;
	}

	public bool IsNew()
	{
		return this.mIsNew;
	}
}

public class Blades : XMLImportSingleton<Blades>
{
	/// <summary>
	/// {0:000} pads the ID to three digits, so ID 7 becomes Blades/Blade_007; the class form
	/// inserts the class name as a folder.
	/// </summary>
	private const string RESOURCE_PATH_FORMAT = "Blades/Blade_{0:000}";
	private const string RESOURCE_CLASS_PATH_FORMAT = "Blades/{0}/Blade_{1:000}";
	private const string ICON_RESOURCE_PATH_FORMAT = "BladeIcons/Icon_{0:000}";

	public Blade[] List;

	private static EL_IDMap<int, Blade> sBladeMap;

	private static Blade[] sBlades = null;
	public static Blade[] GetBlades()
	{
		return sBlades;
	}

	public static Blade GetBlade(int iID)
	{
		// Unknown IDs return null.
		return sBladeMap.ContainsKey(iID) ? sBladeMap[iID] : null;
	}

	protected override void Initialize()
	{
		sBlades = List;
		sBladeMap = new EL_IDMap<int, Blade>(List, 0);
	}

	public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : Object
	{
		return Resources.Load(GetResourcePath(iID), typeof(T_TYPE)) as T_TYPE;
	}

	public static T_TYPE GetResource<T_TYPE>(int iID, Player.Class iClass) where T_TYPE : Object
	{
		T_TYPE aResource = Resources.Load(GetResourcePath(iID, iClass), typeof(T_TYPE)) as T_TYPE;
		// Falls back to the path without a class when no asset exists for that class.
		return (aResource != null) ? aResource : GetResource<T_TYPE>(iID);
	}

	public static T_TYPE GetIconResource<T_TYPE>(int iID) where T_TYPE : Object
	{
		return Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE)) as T_TYPE;
	}

	public static string GetResourcePath(int iID)
	{
		return string.Format(RESOURCE_PATH_FORMAT, iID);
	}

	public static string GetResourcePath(int iID, Player.Class iClass)
	{
		return string.Format(RESOURCE_CLASS_PATH_FORMAT, iClass, iID);
	}

	public static string GetIconResourcePath(int iID)
	{
		return string.Format(ICON_RESOURCE_PATH_FORMAT, iID);
	}
}
