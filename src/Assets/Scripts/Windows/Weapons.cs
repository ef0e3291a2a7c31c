/*
 * Holds the imported weapon list in List and exposes it through static lookups, along with helpers
 * that build numbered Resources paths for bow, arrow and icon assets and load them. Initialize
 * copies List into two static fields, the array and an ID map, and every static query reads that
 * shared state. GetWeapon and ClearAllWeaponNew therefore need Initialize to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapons : XMLImportSingleton<Weapons>
{
    #region Variables
    /// <summary>
    /// {0:000} pads the ID to at least three digits: ID 7 gives Bows/Bow_007, while ID 1234 gives
    /// Bows/Bow_1234.
    /// </summary>
    private const string BOW_RESOURCE_PATH_FORMAT = "Bows/Bow_{0:000}";
    private const string ARROW_RESOURCE_PATH_FORMAT = "Arrows/Arrow_{0:000}";
    private const string BOW_ICON_RESOURCE_PATH_FORMAT = "BowIcons/BowIcon_{0:000}";
    private const string ARROW_ICON_RESOURCE_PATH_FORMAT = "ArrowIcons/ArrowIcon_{0:000}";
    public Weapon[] List;

    private static Weapon[] sWeapons = null;
    private static EL_IDMap<int, Weapon> sWeaponMap;
    #endregion

    public static Weapon[] GetWeapons()
    {
        return sWeapons ;
    }

    /// <summary>
    /// 拿到指定ID的Weapon
    /// </summary>
    public static Weapon GetWeapon(int iWeaponID)
    {
        // An unknown ID returns null rather than throwing.
        return sWeaponMap.ContainsKey(iWeaponID) ? sWeaponMap[iWeaponID] : null;
    }
    
    /// <summary>
    /// 清除New标记
    /// </summary>
    public static void ClearAllWeaponNew()
    {
        for (int i = 0; i < sWeapons.Length; i++)
        {
            sWeapons[i].SetNew(false);
        }
    }

    protected override void Initialize()
    {
        // This is the same array reference as List, not a copy, so later edits to List elements
        // show through sWeapons.
        sWeapons = List;
        sWeaponMap = new EL_IDMap<int, Weapon>(List, 0);
    }

    #region Resource
    public static T_TYPE GetBowResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
    {
        // The as cast gives null when nothing of type T_TYPE is found at the formatted path.
        return Resources.Load(GetBowResourcePath(iID), typeof(T_TYPE)) as T_TYPE;
    }
    public static T_TYPE GetArrowResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
    {
        return Resources.Load(GetArrowResourcePath(iID), typeof(T_TYPE)) as T_TYPE;
    }
    public static T_TYPE GetBowIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
    {
        return Resources.Load(GetBowIconResourcePath(iID), typeof(T_TYPE)) as T_TYPE;
    }
    public static T_TYPE GetArrowIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
    {
        return Resources.Load(GetArrowIconResourcePath(iID), typeof(T_TYPE)) as T_TYPE;
    }
    public static string GetBowResourcePath(int iID)
    {
        return string.Format(BOW_RESOURCE_PATH_FORMAT, iID);
    }
    public static string GetArrowResourcePath(int iID)
    {
        return string.Format(ARROW_RESOURCE_PATH_FORMAT, iID);
    }
    public static string GetBowIconResourcePath(int iID)
    {
        return string.Format(BOW_ICON_RESOURCE_PATH_FORMAT, iID);
    }
    public static string GetArrowIconResourcePath(int iID)
    {
        return string.Format(ARROW_ICON_RESOURCE_PATH_FORMAT, iID);
    }
    #endregion
}
