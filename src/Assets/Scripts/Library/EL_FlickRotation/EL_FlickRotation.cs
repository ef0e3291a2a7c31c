using UnityEngine;

/// <summary>
/// 横ドラッグで Y軸回りに回転させる. 離した後も慣性で回り、だんだん止まる.
/// </summary>
public class EL_FlickRotation : MonoBehaviour {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// ドラッグ 1ピクセルあたりの回転角度.
	/// </summary>
	private const float		ANGLE_PER_PIXEL	= 0.5f;

	/// <summary>
	/// 慣性の減衰率(1秒あたり).
	/// </summary>
	private const float		DAMPING			= 3.0f;

	/// <summary>
	/// ドラッグ入力を受け付けるか.
	/// 無効にしても慣性の回転は続く.
	/// </summary>
	public bool				Enable			= false;

	/// <summary>
	/// ドラッグ中か.
	/// </summary>
	private bool			mIsDrag;

	/// <summary>
	/// ドラッグしている指.
	/// </summary>
	private int				mFingerID;

	/// <summary>
	/// 前のフレームのタッチ位置.
	/// </summary>
	private Vector2			mPosition;

	/// <summary>
	/// 回転速度(角度/秒).
	/// </summary>
	private float			mSpeed;

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// Y軸回りに回転させる.
	/// </summary>
	/// <param name="iAngle">角度</param>
	private void Rotate(float iAngle) {
		transform.rotation = Quaternion.AngleAxis(iAngle, Vector3.up) * transform.rotation;
	}

	/// <summary>
	/// ドラッグを処理する.
	/// </summary>
	/// <param name="iTouch">タッチ情報</param>
	private void Drag(EL_InputManager.Touch iTouch) {
		if(mIsDrag && iTouch.FingerID == mFingerID) {
			// 右へドラッグすると正面が右へ向く
			float aAngle = (mPosition.x - iTouch.Position.x) * ANGLE_PER_PIXEL;
			Rotate(aAngle);

			switch(iTouch.Phase) {
			case TouchPhase.Moved: {
				if(Time.deltaTime > 0.0f) { mSpeed = aAngle / Time.deltaTime; }
			}break;
			case TouchPhase.Stationary: {
				mSpeed = 0.0f;
			}break;
			}
		} else {
			// つかんだら止める
			mSpeed = 0.0f;
		}

		mIsDrag		= iTouch.Phase != TouchPhase.Ended && iTouch.Phase != TouchPhase.Canceled;
		mFingerID	= iTouch.FingerID;
		mPosition	= iTouch.Position;
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	private void Awake() {
		mIsDrag		= false;
		mFingerID	= 0;
		mPosition	= Vector2.zero;
		mSpeed		= 0.0f;
	}

	private void Update() {
		EL_InputManager.Touch aTouch;
		if(Enable && EL_InputManager.GetTouch(out aTouch)) {
			Drag(aTouch);
			return;
		}

		// 慣性で回る
		mIsDrag = false;
		Rotate(mSpeed * Time.deltaTime);
		mSpeed = Mathf.Lerp(mSpeed, 0.0f, DAMPING * Time.deltaTime);
	}
}
