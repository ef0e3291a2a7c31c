/*
 * Turns the imported List into static lookups. Initialize publishes the array and builds an ID
 * map, GetEnemy looks an ID up in that map, and the resource helpers build zero-padded paths under
 * a Resources folder and load typed assets from them. Every lookup depends on Initialize having
 * run.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// 敵データ処理用クラス
/// </summary>
public class Enemies : XMLImportSingleton<Enemies>
{
	private const string RESOURCE_PATH_FORMAT = "Enemies/Enemy_{0:000}";
	private const string ICON_RESOURCE_PATH_FORMAT = "EnemyIcons/EnemyIcon_{0:000}";
	
	/// <summary>敵リスト</summary>
	public Enemy[] List;

	/// <summary>敵検索用マップ</summary>
	private static EL_IDMap<int, Enemy> sEnemyMap;

	/// <summary>初回刺激</summary>
	protected override void Initialize()
	{
		sEnemies = List;
		sEnemyMap = new EL_IDMap<int, Enemy>(List, 0);
	}

	/// <summary>アイテム一覧取得</summary>
	private static Enemy[] sEnemies = null;
	public static Enemy[] GetEnemies()
	{
		return sEnemies;
	}
	
	/// <summary>敵データ検索</summary>
	public static Enemy GetEnemy(int iID)
	{
		// Returns null for an unregistered ID rather than throwing.
		return sEnemyMap.ContainsKey(iID) ? sEnemyMap[iID] : null;
	}

	/// <summary>リソース取得</summary>
	public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetResourcePath(iID), typeof(T_TYPE));
	}

	/// <summary>アイコンリソース取得</summary>
	public static T_TYPE GetIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE));
	}

	/// <summary>リソースパス取得</summary>
	public static string GetResourcePath(int iID)
	{
		// {0:000} pads to at least three digits: ID 7 gives Enemies/Enemy_007, and ID 1234 gives
		// Enemies/Enemy_1234.
		return string.Format(RESOURCE_PATH_FORMAT, iID);
	}

	/// <summary>アイコンリソースパス取得</summary>
	public static string GetIconResourcePath(int iID)
	{
		return string.Format(ICON_RESOURCE_PATH_FORMAT, iID);
	}
}
