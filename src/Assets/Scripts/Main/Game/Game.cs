using UnityEngine;

public class Game
{
	/// <summary>
	/// シーンの種類
	/// </summary>
	public enum Scene
	{
		TITLE,  // タイトル
		CREDITS,// クレジット
		MAIN,   // メイン
		STATUS, // ステータス
		SKILL,  // スキル
		STAGE_SELECT,   // ステージ選択
		BATTLE, // バトル
	}

	/// <summary>
	/// Unityのレイヤー
	/// </summary>
	public enum Layer
	{
		/// <summary>
		/// Values are Unity layer indices, not bits. The trailing comments show the mask bit each
		/// index sets.
		/// </summary>
		DEFAULT,            // 0x00000001
		TRANSPARENT_FX,     // 0x00000002
		IGNORE_RAYCAST,     // 0x00000004
		WATER = 4,          // 0x00000010
		PLAYER = 8,			// 0x00000100
		GROUND,				// 0x00000200
		ATTACK,				// 0x00000400
		GROUND_ENEMY,		// 0x00000800
		ENEMY,				// 0x00001000
		BULLET,				// 0x00002000
		TRAP,               // 0x00004000
		DOG,				// 0x00008000
		GROUND_PLAYER,		// 0x00010000
		UI = 24,					// 0x01000000
		UI_IGNORE_RAYCAST,	// 0x02000000
        UI_DROP_TARGET, // 0x04000000
	}

	/// <summary>
	/// Shifts each index into one mask. For example, PLAYER (8) and GROUND (9) give 0x300, and no
	/// arguments give an empty mask.
	/// </summary>
	public static LayerMask GetLayerMask(params Layer[] iLayers)
	{
		LayerMask lMask = (LayerMask)0;
		foreach (var lLayer in iLayers)
		{
			lMask |= (1 << ((int)lLayer));

		}
		return lMask;
	}

	/// <summary>
	/// ゲーム用の時間倍率
	/// </summary>
	static private float sTimeScale = 1.0f;

	/// <summary>
	/// 言語質問フラグ
	/// </summary>
	static private bool sIsLanguageQuestion;

	/// <summary>
	/// レビュー表示フラグ
	/// </summary>
	static private bool sIsOpenReview;

	/// <summary>
	/// 広告リリースフラグ
	/// </summary>
	static private bool sIsReleaseAd;

	/// <summary>
	/// 広告カウンター無効フラグ
	/// </summary>
	static private bool sIsHideAd;

	/// <summary>
	/// ゲームクリアフラグ
	/// </summary>
	static private bool sIsClear;

	/// <summary>
	/// エンディング表示フラグ
	/// </summary>
	static private bool sIsEnding;

	/// <summary>
	/// オートエイムのon/off
	/// </summary>
	static private bool sIsAutoAim;

	/// <summary>
	/// ポーズフラグ
	/// </summary>
	static private bool sIsPause;

	/// <summary>
	/// 言語質問フラグを設定する
	/// </summary>
	static public void SetLanguageQuestion(bool iIs)
	{
		sIsLanguageQuestion = iIs;
	}

	/// <summary>
	/// 言語質問フラグを返す
	/// </summary>
	static public bool IsLanguageQuestion()
	{
		return sIsLanguageQuestion;
	}

	/// <summary>
	/// ゲームクリアフラグを設定する
	/// </summary>
	static public void SetClear(bool iIs)
	{
		sIsClear = iIs;
	}

	/// <summary>
	/// ゲームクリアしたかを返す
	/// </summary>
	static public bool IsClear()
	{
		return sIsClear;
	}

	/// <summary>
	/// エンディングフラグを設定する
	/// </summary>
	static public void SetEnding(bool iIs)
	{
		sIsEnding = iIs;
	}

	/// <summary>
	/// エンディングが表示されたかを返す
	/// </summary>
	static public bool IsEnding()
	{
		return sIsEnding;
	}

	/// <summary>
	/// オートエイムフラグを設定する
	/// </summary>
	static public void SetAutoAim(bool iIs)
	{
		sIsAutoAim = iIs;
	}

	/// <summary>
	/// オートエイムが有効かを返す
	/// </summary>
	static public bool IsAutoAim()
	{
		return sIsAutoAim;
	}
	
	/// <summary>
	/// レビュー表示フラグを設定する
	/// </summary>
	static public void SetOpenReview(bool iIs)
	{
		sIsOpenReview = iIs;
	}
	
	/// <summary>
	/// レビュー表示フラグを返す
	/// </summary>
	static public bool IsOpenReview()
	{
		return sIsOpenReview;
	}

	/// <summary>
	/// 広告リリースフラグを設定する
	/// </summary>
	static public void SetReleaseAd(bool iIs)
	{
		sIsReleaseAd = iIs;
		// Re-evaluates the banner right away so the new flag takes effect without waiting for
		// another change.
		UpdateReleaseAd();
	}

	/// <summary>
	/// 広告リリースフラグを返す
	/// </summary>
	static public bool IsReleaseAd()
	{
		return sIsReleaseAd;
	}

    /// <summary>
    /// 広告カウンター無効化フラグを設定する
    /// </summary>
    static public void SetHideAd(bool iIs)
    {
        sIsHideAd = iIs;
        UpdateReleaseAd();
    }

    /// <summary>
    /// 広告カウンター無効化フラグを返す
    /// </summary>
    static public bool IsHideAd()
    {
        return sIsHideAd;
    }

    /// <summary>
    /// 広告表示を更新する
    /// </summary>
    static public void UpdateReleaseAd()
	{
		// フルスクリーン広告か、広告リリース済みか、非表示ならバナーを終了
		if(Native.IsFullScreenAds() || sIsReleaseAd || sIsHideAd)
		{
			Native.TerminateAdView();
		}
		else	// それ以外ならバナーを初期化
		{
			Native.InitializeAdView();
		}
	}

	/// <summary>
	/// ポーズフラグを設定する
	/// </summary>
	static public void SetPause(bool iIs)
	{
		// Pause is kept apart from the scale, so unpausing restores the previous game scale.
		sIsPause = iIs;
		UpdateTimeScale();
	}

	/// <summary>
	/// ゲーム用の時間倍率を設定する
	/// </summary>
	static public void SetTimeScale(float iScale)
	{
		sTimeScale = iScale;
		UpdateTimeScale();
	}

	/// <summary>
	/// ゲーム用の時間倍率を返す
	/// </summary>
	static public float GetTimeScale()
	{
		return sTimeScale;
	}

	/// <summary>
	/// UnityのtimeScaleを更新する
	/// </summary>
	public static void UpdateTimeScale()
	{
		// Pause always wins. Otherwise the game scale is multiplied by GameDebug's scale, which
		// stays 0 until set, so time stays stopped until GameInitializer sets it to 1.
		Time.timeScale = (sIsPause)? 0 : (Game.sTimeScale * GameDebug.GetTimeScale());
	}
}
