/*
 * Serializable item record read from XML that also tracks how many the player holds and a running
 * total ever gained. The held count is clamped to 0..999 and the accumulated count to
 * 0..999999999. AddPossessCount adds every positive request, in full, to the accumulated total.
 */
using System;

using UnityEngine;

[Serializable]
public class Item : EL_IDMapValue<int>
{
/*
 * 定数定義
 */
    public const int POSSESS_MAX = 999;
	public const int ACCUMULATED_MAX = 999999999;
/*
 * 変数宣言
 */
// XML_DATAタグ
	public int			ID;
	public Localize.String  Name;
	public Localize.String  Description;
    public int              Price;

/*
 * 変数定義
 */
    private int mPossessCount;
	private int mAccumulatedCount;

/*
 * 関数定義
 */
	public int		GetID	()	{ return( ID ); }
	///<summary>
    /// PossessCount のセッタ
    /// 数の上下限はコード内で定義される
    ///</summary>
    public int SetPossessCount(int iCount)
    {
        // E.g. 1200 is stored as 999 and -5 as 0.
        mPossessCount = Mathf.Clamp (iCount, 0, POSSESS_MAX);
        return GetPossessCount();
    }
	///<summary>
    /// PossessCount のゲッタ
    ///</summary>
    public int GetPossessCount()
    {
        return mPossessCount;
    }
    ///<summary>
    /// 引数の分だけ PossessCount を増減する。
    /// SetPossessCount 同様コード内で定義された上下限を使う。
    ///</summary>
    public int AddPossessCount(int iCount)
	{
		// 増えるか減るか判定
		bool	tIsPlus = ( iCount >= 0 );

        int tBackUp = GetPossessCount ();
        SetPossessCount (tBackUp + iCount);
        // tAdd is the real change after clamping. If tBackUp + iCount wraps past the int range,
        // the clamp goes the wrong way and tAdd has the wrong sign; the next lines set the max or
        // zero instead.
        int tAdd = GetPossessCount () - tBackUp;

		// オーバーフローか判定して補正
		if(		tIsPlus  && tAdd  < 0 )	SetPossessCount( POSSESS_MAX );
		else if( !tIsPlus && tAdd > 0 )	SetPossessCount( 0 );

		// 累積とった数を数える
		if( iCount > 0 )	AddAccumulatedCount( iCount );

        // Returns the change actually applied; e.g. holding 995 and adding 10 returns 4, while the
        // accumulated count still grows by 10.
        return GetPossessCount () - tBackUp;
    }

	///<summary>
    /// AccumulatedCount のセッタ
    /// 数の上下限はコード内で定義される
    ///</summary>
    public int SetAccumulatedCount(int iCount)
	{
		mAccumulatedCount = Mathf.Clamp (iCount, 0, ACCUMULATED_MAX);
		return GetAccumulatedCount();
	}

	///<summary>
    /// AccumulatedCount のゲッタ
    ///</summary>
    public int GetAccumulatedCount()
	{
		return mAccumulatedCount;
	}

	///<summary>
    /// 引数の分だけ AccumulatedCount を増減する。
    /// SetAccumulatedCount 同様コード内で定義された上下限を使う。
    ///</summary>
    public int AddAccumulatedCount(int iCount)
	{
		// 増えるか減るか判定
		bool	tIsPlus = ( iCount >= 0 );

        int tBackUp = GetAccumulatedCount();
        SetAccumulatedCount(tBackUp + iCount);
        int tAdd = GetAccumulatedCount() - tBackUp;

		// オーバーフローか判定して補正
		if(		tIsPlus  && tAdd  < 0 )	SetAccumulatedCount( ACCUMULATED_MAX );
		else if( !tIsPlus && tAdd > 0 )	SetAccumulatedCount( 0 );

        return GetAccumulatedCount() - tBackUp;
    }
}
