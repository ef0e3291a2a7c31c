using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// XMLデータ「Help.xml」のインポートを担当するクラス.
/// XMLファイルが持つ値ときれいに対応するように命名するのでCodingRuleを少し曲げてあります.
/// ここで取り込んだ値は Helps.GetHelp で取得できます.
/// </summary>
public class Helps: XMLImportSingleton<Helps>
{
/*
 * 変数宣言
 */
// XML_DATAタグ
	public Help[]		List;


/*
 * 変数定義
 */
	private static EL_IDMap<int, Help> sHelpMap = null;

/*
 * 関数定義
 */
// 取得関数
	private static Help[] sHelps = null;
	/// <summary>
	/// List情報の取得.
	/// </summary>
	public static Help[]	GetHelps	(                  )	{ return( sHelps ); }
	
	/// <summary>
	/// IDに紐づくHelp情報を取得.
	/// </summary>
	/// <param name="iHelpID">取得したいHelp情報ID.</param>
	public static Help		GetHelp		( int iHelpID    )	
	{ 
		// Returns null for unknown IDs. sHelpMap is null until Initialize, so calls before that
		// throw.
		return( sHelpMap.ContainsKey(iHelpID) ? sHelpMap[iHelpID] : null );
	}

// 初期化
	/// <summary>
	/// 読み込んだ情報をシステムに取得する.
	/// パラメータを使う場合はここを書き換える.
	/// </summary>
	protected override void Initialize()
	{
		// The static accessor shares the imported array itself.
		sHelps = List;
		sHelpMap = new EL_IDMap<int, Help>(List, 0);
	}

}
