using UnityEngine;

/// <summary>
/// 画面フェード.
/// 
/// <note>
/// Time.timeScale が 0 でも進むように実時間で計る.
/// 終わったら指定オブジェクトに SendMessage で知らせる.
/// </note>
/// </summary>
public static class EL_ScreenFade {
	//============================================================
	// TYPE
	//============================================================
	/// <summary>
	/// フェードを毎フレーム進めるオブジェクト.
	/// シングルトン扱いでマップを切り替えても残る.
	/// </summary>
	private class Fader : EL_SingletonBase {
		private void Update() {
			UpdateFade();
		}
	}

	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// フェードにかかる秒数(実時間).
	/// </summary>
	private const float		FADE_SECONDS	= 0.3f;

	/// <summary>
	/// フェードを進めるオブジェクト. 最初のフェードで作る.
	/// </summary>
	private static Fader		sFader;

	/// <summary>
	/// フェード中か.
	/// </summary>
	private static bool			sIsFading		= false;

	/// <summary>
	/// フェードを始めた時刻(実時間).
	/// </summary>
	private static float		sStartTime;

	/// <summary>
	/// 終了を知らせるオブジェクト.
	/// </summary>
	private static GameObject	sTarget;

	/// <summary>
	/// 終了を知らせるメッセージ名.
	/// </summary>
	private static string		sMessage;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// フェード中か.
	/// </summary>
	/// <returns></returns>
	public static bool IsFading() {
		return sIsFading;
	}

	//============================================================
	// GLOBAL METHODS
	//============================================================
	/// <summary>
	/// フェードを始める.
	/// </summary>
	/// <param name="iIsIn">true -> フェードイン false -> フェードアウト</param>
	public static void Fade(bool iIsIn) {
		Fade(iIsIn, null, null);
	}

	/// <summary>
	/// フェードを始める. 終わったら iTarget に iMessage を送る.
	/// </summary>
	/// <param name="iIsIn">true -> フェードイン false -> フェードアウト</param>
	/// <param name="iTarget">終了を知らせるオブジェクト</param>
	/// <param name="iMessage">終了を知らせるメッセージ名</param>
	public static void Fade(bool iIsIn, GameObject iTarget, string iMessage) {
		if(sFader == null) {
			sFader = new GameObject("EL_ScreenFade").AddComponent<Fader>();
		}

		sIsFading	= true;
		sStartTime	= Time.realtimeSinceStartup;
		sTarget		= iTarget;
		sMessage	= iMessage;
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// フェードを進める. 時間が来たら終了を知らせる.
	/// </summary>
	private static void UpdateFade() {
		if(!sIsFading) { return; }
		if(Time.realtimeSinceStartup - sStartTime < FADE_SECONDS) { return; }

		// 知らせた先で次のフェードが始まってもいいように先に終える
		GameObject	aTarget		= sTarget;
		string		aMessage	= sMessage;
		sIsFading	= false;
		sTarget		= null;
		sMessage	= null;

		if(aTarget != null) {
			aTarget.SendMessage(aMessage);
		}
	}
}
