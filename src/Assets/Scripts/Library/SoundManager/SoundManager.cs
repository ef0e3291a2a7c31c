/*
 * Keeps BGM playback state and volumes in static fields without producing any sound. Play(BGM)
 * records the track and clears any fade window, Stop ends playback at once, and Stop(float) sets a
 * fade window measured in real time, so IsPlayingBGM turns false by itself once that window has
 * passed.
 */
using UnityEngine;

/// <summary>
/// BGM と効果音の再生.
/// この機械には音を出す装置がないので、再生の状態と音量だけを持ち、何も聞こえない.
/// </summary>
public static class SoundManager
{
	//============================================================
	// VARIABLE
	//============================================================
	private static BGM sCurrentBGM = BGM.NONE;
	private static bool sIsPlayingBGM = false;
	private static float sFadeStart = 0.0f;
	private static float sFadeEnd = 0.0f;
	private static float sVolumeBGM = 1.0f;
	private static float sVolumeSE = 1.0f;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 最後に再生した BGM.
	/// </summary>
	public static BGM GetCurrentBGM()
	{
		return sCurrentBGM;
	}

	/// <summary>
	/// BGM が鳴っているか(フェードアウト中も含む).
	/// </summary>
	public static bool IsPlayingBGM()
	{
		// With no fade window (end not after start, as Play leaves it) the flag alone decides;
		// otherwise playback lasts until the window ends, e.g. Stop(2) at real time 10 counts as
		// playing until 12.
		return sIsPlayingBGM && (sFadeEnd <= sFadeStart || Time.realtimeSinceStartup < sFadeEnd);
	}

	public static float GetVolumeBGM() { return sVolumeBGM; }
	public static float GetVolumeSE() { return sVolumeSE; }
	public static void SetVolumeBGM(float iVolume) { sVolumeBGM = Mathf.Clamp(iVolume, 0.0f, 1.0f); }
	public static void SetVolumeSE(float iVolume) { sVolumeSE = Mathf.Clamp(iVolume, 0.0f, 1.0f); }

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// BGM を最初から再生する.
	/// </summary>
	public static void Play(BGM iBGM)
	{
		sCurrentBGM = iBGM;
		sIsPlayingBGM = true;
		sFadeStart = sFadeEnd = 0.0f;
	}

	/// <summary>
	/// 効果音を再生する. 鳴らす装置がないので聞こえない.
	/// </summary>
	public static void Play(SE iSE)
	{
	}

	/// <summary>
	/// BGM をすぐに止める.
	/// </summary>
	public static void Stop()
	{
		sIsPlayingBGM = false;
	}

	/// <summary>
	/// BGM をフェードアウトして止める.
	/// </summary>
	public static void Stop(float iFadeSeconds)
	{
		// Calling this again during a fade restarts the window from now.
		if(!IsPlayingBGM()) { return; }
		sFadeStart = Time.realtimeSinceStartup;
		sFadeEnd = sFadeStart + iFadeSeconds;
		// A fade of zero or less seconds stops playback at once.
		sIsPlayingBGM = iFadeSeconds > 0.0f;
	}
}
