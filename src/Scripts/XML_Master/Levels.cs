using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class Level
{
/*
 * 変数宣言
 */
// XML_DATAタグ
	public int		Exp;
	public float	HP;
	public float	Attack;
	public float	AttackSpeed;
	public float	Speed;
	public float	Range;
	public float	BulletSpeed;
	public float	BulletSize;
	public float	AimRange;
	public float	DogAttack;
	public float	DogAttackSpeed;
	public float	DogAttackRange;
	public float	DogSpeed;
	public float	DogMoveRange;
}


/// <summary>
/// XMLデータ「Level.xml」のインポートを担当するクラス.
/// XMLファイルが持つ値ときれいに対応するように命名するのでCodingRuleを少し曲げてあります.
/// ここで取り込んだ値は Levels.GetLevel で取得できます.
/// </summary>
public class Levels: XMLImportSingleton<Levels>
{
/*
 * 変数宣言
 */
// XML_DATAタグ
	public Level[] List;


/*
 * 関数定義
 */
// 取得関数
    public static Level[] sLevels = null;
	/// <summary>
	/// List情報の取得.
	/// </summary>
	public static Level[]	GetLevels	(                       )	{ return( sLevels ); }
	
	/// <summary>
	/// レベルに紐づくLevel情報を取得.
	/// </summary>
	/// <param name="iLevel">取得したいレベル.</param>
    public static Level GetLevel(int iLevel)
    {
        // Levels are 1-based, so level 1 is List[0]. Null is returned only before Initialize. A
        // level outside 1 to GetMax throws.
        return (sLevels != null ? sLevels[iLevel - 1] : null);
    }
	
	/// <summary>
	/// Level情報の数を取得.
	/// </summary>
    public static int GetMax()
    {
        // Throws before Initialize because sLevels is still null.
        return (sLevels.Length);
    }

// 初期化
	/// <summary>
	/// 読み込んだ情報をシステムに取得する.
	/// パラメータを使う場合はここを書き換える.
	/// </summary>
	protected override void Initialize()
	{
		// The static array is the imported List itself.
		sLevels = List;
	}

}
