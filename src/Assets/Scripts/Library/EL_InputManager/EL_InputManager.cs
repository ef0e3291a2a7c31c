using UnityEngine;

/// <summary>
/// タッチ入力.
/// </summary>
public static class EL_InputManager {
	//============================================================
	// TYPE
	//============================================================
	/// <summary>
	/// タッチ情報.
	/// </summary>
	public struct Touch {
		/// <summary>
		/// 指の識別番号.
		/// </summary>
		public int			FingerID;

		/// <summary>
		/// 状態.
		/// </summary>
		public TouchPhase	Phase;

		/// <summary>
		/// 画面上の位置.
		/// </summary>
		public Vector2		Position;
	}

	//============================================================
	// GLOBAL METHODS
	//============================================================
	/// <summary>
	/// タッチ数を取得する.
	/// </summary>
	/// <returns></returns>
	public static int GetTouchCount() {
		return Input.touchCount;
	}

	/// <summary>
	/// 最初のタッチを取得する.
	/// </summary>
	/// <param name="oTouch">タッチ情報</param>
	/// <returns>タッチがあるか</returns>
	public static bool GetTouch(out Touch oTouch) {
		return GetTouch(out oTouch, 0);
	}

	/// <summary>
	/// 指定番目のタッチを取得する.
	/// </summary>
	/// <param name="oTouch">タッチ情報</param>
	/// <param name="iIndex">番号</param>
	/// <returns>タッチがあるか</returns>
	public static bool GetTouch(out Touch oTouch, int iIndex) {
		if(iIndex >= Input.touchCount) {
			oTouch = new Touch();
			return false;
		}

		oTouch = Convert(Input.GetTouch(iIndex));
		return true;
	}

	/// <summary>
	/// 指の識別番号からタッチを取得する.
	/// </summary>
	/// <param name="oTouch">タッチ情報</param>
	/// <param name="iFingerID">指の識別番号</param>
	/// <returns>タッチがあるか</returns>
	public static bool GetTouchFromFingerID(out Touch oTouch, int iFingerID) {
		for(int aIndex = 0; aIndex < Input.touchCount; ++aIndex) {
			UnityEngine.Touch aTouch = Input.GetTouch(aIndex);
			if(aTouch.fingerId == iFingerID) {
				oTouch = Convert(aTouch);
				return true;
			}
		}

		oTouch = new Touch();
		return false;
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// Unity のタッチ情報から変換する.
	/// </summary>
	/// <param name="iTouch"></param>
	/// <returns></returns>
	private static Touch Convert(UnityEngine.Touch iTouch) {
		Touch aTouch	= new Touch();
		aTouch.FingerID	= iTouch.fingerId;
		aTouch.Phase	= iTouch.phase;
		aTouch.Position	= iTouch.position;
		return aTouch;
	}
}
