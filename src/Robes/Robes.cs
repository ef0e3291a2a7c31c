using UnityEngine;

/// <summary>
/// ローブコントローラ.
/// </summary>
public class Robes : XMLImportSingleton<Robes> {
	/// <summary>
	/// リソースパス.
	/// </summary>
	private const string		RESOURCE_PATH_FORMAT		= "Robes/Robe_{0:000}";

	/// <summary>
	/// クラス別リソースパス.
	/// </summary>
	private const string		RESOURCE_CLASS_PATH_FORMAT	= "Robes/{0}/Robe_{1:000}";

	/// <summary>
	/// アイコンリソースパス.
	/// </summary>
	private const string		ICON_RESOURCE_PATH_FORMAT	= "RobeIcons/Icon_{0:000}";

	/// <summary>
	/// ローブリスト.
	/// </summary>
	public	Robe[]				List;

	/// <summary>
	/// ローブリスト.
	/// </summary>
	private static Robe[]		sRobes		= null;

	/// <summary>
	/// ローブMAP.
	/// </summary>
	private static EL_IDMap<int, Robe>			sRobeMap;

	/// <summary>
	/// ローブリストを取得する.
	/// </summary>
	/// <returns></returns>
	public static Robe[] GetRobes() {
		return sRobes;
	}

	/// <summary>
	/// ローブ情報を取得する.
	/// </summary>
	/// <param name="iID">ローブ ID</param>
	/// <returns></returns>
	public static Robe GetRobe(int iID) {
		// Null for an ID not in List.
		return	sRobeMap.ContainsKey(iID) ? sRobeMap[iID] : null;
	}

	//============================================================
	// XML初期化系
	//============================================================
	protected override void Initialize() {
		sRobes		= List;
		// GetRobe depends on this map, so it must be built from the same List that GetRobes
		// returns.
		sRobeMap	= new EL_IDMap<int, Robe>(List, 0);
	}

	/// <summary>
	/// 指定ローブのリソースを読み込む.
	/// </summary>
	/// <typeparam name="T_TYPE">返却されるアセットの型</typeparam>
	/// <param name="iID">ローブID</param>
	/// <returns>読み込まれたアセット、失敗時は null</returns>
	public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object {
		// Resources.Load returns null when no asset of that type exists at the path; the cast then
		// yields null. E.g. ID 7 loads "Robes/Robe_007".
		return (T_TYPE)Resources.Load(GetResourcePath(iID), typeof(T_TYPE));
	}

	/// <summary>
	/// 指定ローブのクラスリソースを読み込む.
	/// </summary>
	/// <typeparam name="T_TYPE">返却されるアセットの型</typeparam>
	/// <param name="iID">ローブID</param>
	/// <param name="iClass">プレイヤークラス</param>
	/// <returns>読み込まれたアセット、失敗時は null</returns>
	public static T_TYPE GetResource<T_TYPE>(int iID, Player.Class iClass) where T_TYPE : UnityEngine.Object {
		// E.g. ID 7 for a class looks in "Robes/<class name>/Robe_007" first.
		T_TYPE	aResource	= (T_TYPE)Resources.Load(GetResourcePath(iID, iClass), typeof(T_TYPE));
		if(aResource != null) {
			return aResource;
		}

		// Falls back to the shared asset, so a robe needs no per-class asset unless it differs by
		// class.
		return GetResource<T_TYPE>(iID);
	}

	/// <summary>
	/// アイコンリソースを読み込む.
	/// </summary>
	/// <typeparam name="T_TYPE">返却されるアセットの型</typeparam>
	/// <param name="iID">ローブID</param>
	/// <returns>読み込まれたアセット、失敗時は null</returns>
	public static T_TYPE GetIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object {
		return (T_TYPE)Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE));
	}

	/// <summary>
	/// リソースパスを取得する.
	/// </summary>
	/// <param name="iID">ローブID</param>
	/// <returns></returns>
	public static string GetResourcePath(int iID) {
		return string.Format(RESOURCE_PATH_FORMAT, iID);
	}

	/// <summary>
	/// クラス別リソースパスを取得する.
	/// </summary>
	/// <param name="iID">ローブID</param>
	/// <param name="iClass">プレイヤークラス</param>
	/// <returns></returns>
	public static string GetResourcePath(int iID, Player.Class iClass) {
		// The enum is formatted by its member name, so renaming a Player.Class member changes the
		// folder the asset must sit in.
		return string.Format(RESOURCE_CLASS_PATH_FORMAT, iClass, iID);
	}

	/// <summary>
	/// アイコンリソースパスを取得する.
	/// </summary>
	/// <param name="iID">ローブID</param>
	/// <returns></returns>
	public static string GetIconResourcePath(int iID) {
		// E.g. ID 12 gives "RobeIcons/Icon_012". IDs of 1000 or more are not padded and give four
		// digits.
		return string.Format(ICON_RESOURCE_PATH_FORMAT, iID);
	}
}
