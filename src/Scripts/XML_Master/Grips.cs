/*
 * Holds the Grip records imported from XML and builds resource paths, and loads resources, for
 * grips by ID. Initialize stores the imported List in static fields and an ID map, so GetGrips and
 * GetGrip work only after import. GetGrip returns null for an unknown ID. The path helpers pad the
 * ID to three digits: ID 7 gives Grips/Grip_007, and with a class Grips/{class}/Grip_007.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// XMLデータ「Grip.xml」のインポートを担当するクラス.
/// XMLファイルが持つ値ときれいに対応するように命名するのでCodingRuleを少し曲げてあります.
/// ここで取り込んだ値は Grips.GetGrip で取得できます.
/// </summary>
public class Grips: XMLImportSingleton<Grips>
{
	// リソースファイルのパステンプレート
	private const string RESOURCE_PATH_FORMAT = @"Grips/Grip_{0:000}";
	/// <summary>
	/// {0} takes the Player.Class value, which string.Format writes as its enum name; {1} takes the
	/// ID.
	/// </summary>
	private const string RESOURCE_CLASS_PATH_FORMAT = @"Grips/{0}/Grip_{1:000}";
	private const string ICON_RESOURCE_PATH_FORMAT = @"GripIcons/Icon_{0:000}";
	private const string DOG_RESOURCE_PATH_FORMAT = @"Dogs/Dog_{0:000}";

/*
 * 変数宣言
 */
// XML_DATAタグ
	public Grip[] List;


/*
 * 変数定義
 */
	private static EL_IDMap<int, Grip> sGripMap = null;

/*
 * 関数定義
 */
// 取得関数
	private static Grip[] sGrips = null;
	/// <summary>
	/// List情報の取得.
	/// </summary>
	public static Grip[]	GetGrips	(                  )	{ return( sGrips ); }
	
	/// <summary>
	/// IDに紐づくGrip情報を取得.
	/// </summary>
	/// <param name="iID">取得したいGrip情報ID.</param>
	public static Grip		GetGrip		( int iID    )	
	{ 
		// The ContainsKey check turns an unknown ID into null instead of a failed lookup.
		return( sGripMap.ContainsKey(iID) ? sGripMap[iID] : null );
	}

// 初期化
	/// <summary>
	/// 読み込んだ情報をシステムに取得する.
	/// パラメータを使う場合はここを書き換える.
	/// </summary>
	protected override void Initialize()
	{
		sGrips = List;
		sGripMap = new EL_IDMap<int, Grip>(List, 0);
	}

// リソースファイル読み込み
	public static T_TYPE GetResource<T_TYPE>(int iID)
		where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetResourcePath(iID), typeof(T_TYPE));
	}

    public static T_TYPE GetResource<T_TYPE>(int iID, Player.Class iClass)
        where T_TYPE : UnityEngine.Object
    {
        // The class-specific resource is tried first; if nothing loads there, the shared grip path
        // is used.
        T_TYPE tRes = (T_TYPE)Resources.Load(GetResourcePath(iID, iClass), typeof(T_TYPE));
        if (tRes != null) { return tRes; }
        return GetResource<T_TYPE>(iID);
    }

	public static T_TYPE GetIconResource<T_TYPE>(int iID)
		where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE));
	}

    public static T_TYPE GetDogResource<T_TYPE>(int iID)
		where T_TYPE : UnityEngine.Object
	{
        return (T_TYPE)Resources.Load(GetDogResourcePath(iID), typeof(T_TYPE));
	}

	public static string GetResourcePath(int iID)
	{
		// {0:000} pads to three digits; IDs of 1000 or more are printed in full.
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

    public static string GetDogResourcePath(int iID)
    {
        return string.Format(DOG_RESOURCE_PATH_FORMAT, iID);
    }


}
