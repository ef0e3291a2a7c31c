/*
 * Holds the mask table as a serialized array and builds an ID lookup over it when initialized.
 * Resource and icon assets are loaded from Resources using paths formatted from a mask ID and,
 * optionally, a player class. The class-specific load falls back to the class-independent asset,
 * so a class only needs its own asset where it differs.
 */
using System.Collections.Generic;
using UnityEngine;

//! マスクマネージャ
public class Masks : XMLImportSingleton<Masks>
{
	const string RESOURCE_PATH_FORMAT = "Masks/Mask_{0:000}";
	/// <summary>
	/// The class is formatted by its enum name. For example, class Knight with ID 7 gives
	/// "Masks/Knight/Mask_007".
	/// </summary>
	const string RESOURCE_CLASS_PATH_FORMAT = "Masks/{0}/Mask_{1:000}";
	const string ICON_RESOURCE_PATH_FORMAT = "MaskIcons/Icon_{0:000}";

	//! データテーブル
	public Mask[] List;

	//! 内部処理用の変数群
	static Mask[] sMasks = null;
	static EL_IDMap<int,Mask> sMaskMap;

	//! read only
	public static Mask[] GetMasks () { return sMasks; }
	/// <summary>
	/// Returns null for an ID not in the table. It requires Initialize to have run, since sMaskMap
	/// is null before then.
	/// </summary>
	public static Mask GetMask ( int iID ) { return sMaskMap.ContainsKey(iID) ? sMaskMap[iID] : null; }

    //====================================================================================================
	// 基本処理 *****************************************************************
    //====================================================================================================

    //====================================================================================================
	/*!
	@brief 初期化
	*/
	protected override void Initialize ()
	{
		sMasks = List;
		sMaskMap = new EL_IDMap<int, Mask>(List);
	}


    //====================================================================================================
	// レソース取得 *****************************************************************
    //====================================================================================================


    //====================================================================================================
	//! @brief 指定IDのマスクリソースを取得する
	public static T_TYPE GetResource<T_TYPE> ( int iID ) where T_TYPE : Object
	{
		string aPath = GetResourcePath(iID);
		return (T_TYPE)Resources.Load(aPath,typeof(T_TYPE));
	}

    //====================================================================================================
	//! @brief 指定ID&Classのマスクリソースを取得する
	public static T_TYPE GetResource<T_TYPE> ( int iID, Player.Class iClass ) where T_TYPE : Object
	{
		string aPath = GetResourcePath(iID,iClass);
		// Resources.Load returns null when nothing exists at the path, which triggers the fallback
		// to "Masks/Mask_NNN".
		T_TYPE aResource = (T_TYPE)Resources.Load(aPath,typeof(T_TYPE));
		if ( aResource != null ) return aResource;
		return GetResource<T_TYPE>(iID);
	}

    //====================================================================================================
	//! @brief 指定IDのマスクアイコンリソースを取得する
	public static T_TYPE GetIconResource<T_TYPE> ( int iID ) where T_TYPE : Object
	{
		string aPath = GetIconResourcePath(iID);
		return (T_TYPE)Resources.Load(aPath,typeof(T_TYPE));
	}

	//====================================================================================================
	//! @brief 指定IDのマスクのリソースパスを構築
	public static string GetResourcePath ( int iID )
	{
		// For example, ID 7 gives "Masks/Mask_007".
		return string.Format(RESOURCE_PATH_FORMAT,iID);
	}

	//====================================================================================================
	//! @brief 指定ID＆Classのマスクのリソースパスを構築
	public static string GetResourcePath ( int iID, Player.Class iClass )
	{
		return string.Format(RESOURCE_CLASS_PATH_FORMAT,iClass,iID);
	}

	//====================================================================================================
	//! @brief 指定IDのマスクのアイコンリソースパスを構築
	public static string GetIconResourcePath ( int iID )
	{
		// For example, ID 7 gives "MaskIcons/Icon_007".
		return string.Format(ICON_RESOURCE_PATH_FORMAT,iID);
	}
}
