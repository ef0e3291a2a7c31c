using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// æ•µãƒ‡ãƒ¼ã‚¿å‡¦ç†ç”¨ã‚¯ãƒ©ã‚¹
/// </summary>
public class Enemies : XMLImportSingleton<Enemies>
{
	private const string RESOURCE_PATH_FORMAT = "Enemies/Enemy_{0:000}";
	private const string ICON_RESOURCE_PATH_FORMAT = "EnemyIcons/EnemyIcon_{0:000}";
	
	/// <summary>æ•µãƒªã‚¹ãƒˆ</summary>
	public Enemy[] List;

	/// <summary>æ•µæ¤œç´¢ç”¨ãƒžãƒƒãƒ—</summary>
	private static EL_IDMap<int, Enemy> sEnemyMap;

	/// <summary>åˆå›žåˆºæ¿€</summary>
	protected override void Initialize()
	{
		sEnemies = List;
		sEnemyMap = new EL_IDMap<int, Enemy>(List, 0);
	}

	/// <summary>ã‚¢ã‚¤ãƒ†ãƒ ä¸€è¦§å–å¾—</summary>
	private static Enemy[] sEnemies = null;
	public static Enemy[] GetEnemies()
	{
		return sEnemies;
	}
	
	/// <summary>æ•µãƒ‡ãƒ¼ã‚¿æ¤œç´¢</summary>
	public static Enemy GetEnemy(int iID)
	{
		return sEnemyMap.ContainsKey(iID) ? sEnemyMap[iID] : null;
	}

	/// <summary>ãƒªã‚½ãƒ¼ã‚¹å–å¾—</summary>
	public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetResourcePath(iID), typeof(T_TYPE));
	}

	/// <summary>ã‚¢ã‚¤ã‚³ãƒ³ãƒªã‚½ãƒ¼ã‚¹å–å¾—</summary>
	public static T_TYPE GetIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE));
	}

	/// <summary>ãƒªã‚½ãƒ¼ã‚¹ãƒ‘ã‚¹å–å¾—</summary>
	public static string GetResourcePath(int iID)
	{
		return string.Format(RESOURCE_PATH_FORMAT, iID);
	}

	/// <summary>ã‚¢ã‚¤ã‚³ãƒ³ãƒªã‚½ãƒ¼ã‚¹ãƒ‘ã‚¹å–å¾—</summary>
	public static string GetIconResourcePath(int iID)
	{
		return string.Format(ICON_RESOURCE_PATH_FORMAT, iID);
	}
}
