/*
 * Holds the Item records imported from XML and finds their icon resources by ID. Initialize stores
 * the List in static fields and an ID map, which GetItems and GetItem read; GetItem gives null for
 * an unknown ID. Each icon kind has a path builder that pads the ID to three digits (ID 42 gives
 * ItemIcons/SmallIcon_042). It also has a loader that passes that path to Resources.Load with the
 * requested type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// XMLデータ「Item.xml」のインポートを担当するクラス.
/// XMLファイルが持つ値ときれいに対応するように命名するのでCodingRuleを少し曲げてあります.
/// ここで取り込んだ値は Items.GetItem で取得できます.
/// </summary>
public class Items: XMLImportSingleton<Items>
{
	// リソースファイルのパステンプレート
	private const string SMALL_ICON_RESOURCE_PATH_FORMAT = @"ItemIcons/SmallIcon_{0:000}";
	private const string LARGE_ICON_RESOURCE_PATH_FORMAT = @"ItemIcons/LargeIcon_{0:000}";
	private const string MATERIAL_ICON_RESOURCE_PATH_FORMAT = @"ItemIcons/MaterialIcon_{0:000}";

/*
 * 変数宣言
 */
// XML_DATAタグ
	public Item[]	List;


/*
 * 変数定義
 */
	private static EL_IDMap<int, Item> sItemMap = null;

/*
 * 関数定義
 */
// 取得関数
	private static Item[] sItems = null;
	/// <summary>
	/// List情報の取得.
	/// </summary>
	public static Item[]	GetItems	(                  )	{ return( sItems ); }
	
	/// <summary>
	/// IDに紐づくItem情報を取得.
	/// </summary>
	/// <param name="iID">取得したいItem情報ID.</param>
	public static Item		GetItem		( int iID    )	
	{ 
		return( sItemMap.ContainsKey(iID) ? sItemMap[iID] : null );
	}

// 初期化
	/// <summary>
	/// 読み込んだ情報をシステムに取得する.
	/// パラメータを使う場合はここを書き換える.
	/// </summary>
	protected override void Initialize()
	{
		sItems = List;
		sItemMap = new EL_IDMap<int, Item>(List, 0);
	}

// リソースファイル読み込み
	public static T_TYPE GetSmallIconResource<T_TYPE>(int iID)
		where T_TYPE : UnityEngine.Object
	{
		// Resources.Load returns null when nothing of that type sits at the path, so a missing
		// icon reaches the caller as null.
		return (T_TYPE)Resources.Load(GetSmallIconResourcePath(iID), typeof(T_TYPE));
	}

	public static T_TYPE GetLargeIconResource<T_TYPE>(int iID)
		where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetLargeIconResourcePath(iID), typeof(T_TYPE));
	}

	public static T_TYPE GetMaterialIconResource<T_TYPE>(int iID)
		where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetMaterialIconResourcePath(iID), typeof(T_TYPE));
	}

	public static string GetSmallIconResourcePath(int iID)
	{
		return string.Format(SMALL_ICON_RESOURCE_PATH_FORMAT, iID);
	}

	public static string GetLargeIconResourcePath(int iID)
	{
		return string.Format(LARGE_ICON_RESOURCE_PATH_FORMAT, iID);
	}

	public static string GetMaterialIconResourcePath(int iID)
	{
		return string.Format(MATERIAL_ICON_RESOURCE_PATH_FORMAT, iID);
	}

}
