/*
 * Drives a camera rig: a root transform that can follow a hidden binder object, with MainCamera as
 * its child. Every LateUpdate runs steps in order: first the FOV blend advances, then the root
 * copies the binder's pose, then all active shakes are summed into the camera's local position,
 * and finally the root is clamped to an optional box area. Calls such as SetCameraParameters, Bind
 * and Quake only store targets and durations, and LateUpdate applies them over time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 地震の種類です。
/*
public enum QuakeType
{
	RANDOM,
	SINE,
}
*/ // QuakeType is declared in Assets/+Scripts/Quake/QuakeType.cs

// カメラ操作
public class CameraController : MonoBehaviour
{
	// 存在
	private static CameraController sInstance = null;
	/// <summary>
	/// Returns the instance from the most recent Awake; it is null until one has run.
	/// </summary>
	public static CameraController GetInstance()
	{
		return sInstance;
	}

	public Transform MainCamera = null;

	private Transform mTransform = null;

	// カメラ値
	private float mDefaultFOV;
	private float mPreviousFOV;
	private float mFOV;
	private float mSeconds;
	private float mElapsedSeconds;

	// 親
	private Transform mBinder = null;
	// 初期値
	private Vector3 mBindPreviousPosition;
	private Quaternion mBindPreviousRotation;
	// 目標値
	private Vector3 mBindPosition;
	private Quaternion mBindRotation;
	// 時間
	private float mBindSeconds;
	private float mBindElapsedSeconds;

	// 揺れ設定
	private Vector3 mQuakeOffset;
	/// <summary>
	/// Active shakes. Their offsets are summed each LateUpdate, and finished ones are then removed.
	/// </summary>
	private List<QuakeParameter> mQuakes;

	// 移動制限
	private BoxCollider mArea = null;
	private Vector3 mAreaMin;
	private Vector3 mAreaMax;

	// 地震のパラメータです。
	private class QuakeParameter
	{
		private QuakeType mType;

		private Vector3 mOffset;

		private Vector3 mAmplitude;

		private Vector3 mSineAngle;

		private float mSeconds;

		private float mRemainingSeconds;

		private bool mIsFirst;

		private DateTime mUpdateTime;


		//------ コンストラクタ ------

		public QuakeParameter(QuakeType iType, Vector3 iAmplitude, float iSeconds)
		{
			mType            = iType;
			mOffset          = Vector3.zero;
			mAmplitude       = iAmplitude;
			mSineAngle       = Vector3.zero;
			mSeconds         = iSeconds;
			mRemainingSeconds = mSeconds;
			mIsFirst         = true;
		}

		//------ 公開関数 ------

		// 地震が終了したかを返します。
		public bool IsFinish()
		{
			return (mRemainingSeconds == 0);
		}

		// ずれのオフセットを返します。
		public Vector3 GetOffset()
		{
			return mOffset;
		}

		// フレームの更新処理を行います。
		public void Update()
		{
			DateTime now = DateTime.Now;

			// Elapsed time comes from the wall clock rather than Time.deltaTime, so shakes decay
			// in real time even when game time is scaled. The first update counts as zero elapsed.
			float deltaTime = (mIsFirst) ? 0 : (float)(now - mUpdateTime).TotalSeconds;

			switch (mType)
			{
			case QuakeType.RANDOM:
				mOffset.x = UnityEngine.Random.Range(-mAmplitude.x, mAmplitude.x);
				mOffset.y = UnityEngine.Random.Range(-mAmplitude.y, mAmplitude.y);
				mOffset.z = UnityEngine.Random.Range(-mAmplitude.z, mAmplitude.z);
				break;
			case QuakeType.SINE:
				// Each update advances each axis's phase by a random step, independent of elapsed
				// time.
				mSineAngle.x += UnityEngine.Random.Range(0.62831855f, 1.8849558f);
				mSineAngle.y += UnityEngine.Random.Range(0.62831855f, 1.8849558f);
				mSineAngle.z += UnityEngine.Random.Range(0.62831855f, 1.8849558f);
				mOffset.x = mAmplitude.x * Mathf.Sin(mSineAngle.x);
				mOffset.y = mAmplitude.y * Mathf.Sin(mSineAngle.y);
				mOffset.z = mAmplitude.z * Mathf.Sin(mSineAngle.z);
				break;
			}

			// Fades the shake linearly with remaining time: amplitude 1 over 2 seconds with 0.5
			// seconds left gives at most 0.25.
			mOffset *= (mRemainingSeconds / mSeconds);

			// Clamping to exactly 0 lets IsFinish's equality test end the shake.
			mRemainingSeconds = Mathf.Max(mRemainingSeconds - deltaTime, 0);

			mUpdateTime = now;
			mIsFirst    = false;
		}
	}

	// カメラコンポーネントを取得します
	public Camera GetCamera()
	{
		return MainCamera.camera;
	}

	// カメラの各種値を初期化します
	public void SetCameraParametersDefault()
	{
		SetCameraParametersDefault(0);
	}
	public void SetCameraParametersDefault(float iSeconds)
	{
		SetCameraParameters(mDefaultFOV, iSeconds);
	}
	// カメラの各種値を設定します
	public void SetCameraParameters(float iFOV)
	{
		SetCameraParameters(iFOV, 0);
	}
	/// <summary>
	/// Starts a linear FOV blend from the camera's current value. For example, 60 to 40 over 1
	/// second reads 55 after 0.25 seconds.
	/// </summary>
	public void SetCameraParameters(float iFOV, float iSeconds)
	{
		// カメラを取得します
		Camera camera = GetCamera();

		// 一時保存
		mPreviousFOV = camera.fov;

		// 目標値を保存します
		mFOV = iFOV;
		// The tiny minimum keeps the division in LateUpdate valid and makes a zero-second change
		// land on the next frame.
		mSeconds = Mathf.Max(iSeconds, 0.0001f);
		mElapsedSeconds = 0f;
	}

	// 指定オブジェクトに追従するようになります
	public void Bind(Transform iTransform, Vector3 iPosition, Quaternion iRotation)
	{
		Bind(iTransform, iPosition, iRotation, 0f);
	}
	/// <summary>
	/// Blends the binder from its pose at call time to iPosition and iRotation, local to
	/// iTransform. Assigning parent keeps the binder's world pose, so the saved start is where the
	/// rig already is relative to the new target. A duration of 0 becomes 0.0001 and snaps on the
	/// next LateUpdate.
	/// </summary>
	public void Bind(Transform iTransform, Vector3 iPosition, Quaternion iRotation, float iSeconds)
	{
		// バインダーを生成します
		// これが動くことでカメラも影響を受けます
		if (mBinder == null)
		{
			// The binder is created once and reused across Bind calls until Unbind destroys it.
			mBinder = new GameObject().transform;
			mBinder.name = "CameraBinder";
		}
		// 対象者に紐付けます
		mBinder.parent = iTransform;
		mBinder.localScale = Vector3.one;

		// 初期値を保存します
		mBindPreviousPosition = mBinder.localPosition;
		mBindPreviousRotation = mBinder.localRotation;

		// 目標値を保存します
		mBindPosition = iPosition;
		mBindRotation = iRotation;

		// 時間を保持します
		mBindSeconds = Mathf.Max(iSeconds, 0.0001f);
		mBindElapsedSeconds = 0f;
	}
	// 紐付けを解除します
	public void Unbind()
	{
		// バインダーが存在するなら削除します
		if (mBinder != null)
		{
			// Once the binder is gone, the rig stops following and keeps its last pose.
			Destroy(mBinder.gameObject);
			mBinder = null;
		}
	}

	/// <summary>
	/// 画面を揺らします。
	/// </summary>
	/// <remarks>
	/// 画面揺れはランダムとサイン波のタイプから選択して実行できます。
	/// </remarks>
	/// <param name="iType">画面揺れの種類</param>
	/// <param name="iForce">振れ幅（強さ）</param>
	/// <param name="iSeconds">期間</param>
	public void Quake(QuakeType iType, float iForce, float iSeconds)
	{
		Quake(iType, iForce, iForce, iSeconds);
	}
	public void Quake(QuakeType iType, float iX, float iY, float iSeconds)
	{
		// A 2D amplitude leaves z at 0, so these overloads shake only x and y; the single-force
		// form uses the same value for both.
		Quake(iType, new Vector3(iX, iY), iSeconds);
	}
	public void Quake(QuakeType iType, Vector2 iAmplitude, float iSeconds)
	{
		Quake(iType, (Vector3)iAmplitude, iSeconds);
	}
	public void Quake(QuakeType iType, Vector3 iAmplitude, float iSeconds)
	{
		mQuakes.Add(new QuakeParameter(iType, iAmplitude, iSeconds));
	}

	// 移動制限
	public void SetArea(BoxCollider iArea)
	{
		mArea = iArea;
		if (mArea == null)
		{
			return;
		}

		// 基準となる座標
		Vector3 position = mArea.transform.position;
		// Bounds are centred on the collider's transform position, extending half its size each
		// way; only x and z are used for clamping.
		Vector3 half = mArea.size * 0.5f;
		mAreaMin = position - half;
		mAreaMax = position + half;
	}

	private	void Awake()
	{
		sInstance = this;
		mTransform = transform;

		// カメラ値
		mDefaultFOV = 0f;
		mPreviousFOV = 0f;
		mFOV = 0f;
		mSeconds = 0f;
		mElapsedSeconds = 0f;

		// 親
		mBinder = null;
		mBindPreviousPosition = Vector3.zero;
		mBindPreviousRotation = Quaternion.identity;
		mBindPosition = Vector3.zero;
		mBindRotation = Quaternion.identity;
		mBindSeconds = 0f;
		mBindElapsedSeconds = 0f;

		// 初期化
		mQuakeOffset = Vector3.zero;
		mQuakes = new List<QuakeParameter>();

		// 移動可能エリア
		mArea = null;
		mAreaMin = Vector3.zero;
		mAreaMax = Vector3.zero;

		// モデルの補正をオフセットにします
		MainCamera.parent = mTransform;
		// MainCamera becomes a child at zero offset, so its local position carries only the shake
		// offset.
		MainCamera.localPosition = Vector3.zero;
		MainCamera.localRotation = Quaternion.identity;
		MainCamera.localScale = Vector3.one;

		// 初期値を教えてもらいます
		Camera camera = GetCamera();
		// The starting FOV is remembered so SetCameraParametersDefault can blend back to it.
		mDefaultFOV = camera.fov;
	}

	// 毎フレーム更新
	// LateUpdate内で呼ばないと紐付けた対象が移動した様に振れることがある
	private void LateUpdate()
	{
		// カメラパラメータ更新状態
		if (mSeconds > 0f)
		{
			// カメラを取得します
			Camera camera = GetCamera();

			// 時間を経過させます
			mElapsedSeconds += Time.deltaTime;

			// 目標値と変更値を設定します
			if (mElapsedSeconds >= mSeconds)
			{
				// 最終値を設定します
				camera.fov = mFOV;

				// 終了
				mSeconds = 0f;
				mElapsedSeconds = 0f;
			}
			else
			{
				// 比を求める
				float rate = mElapsedSeconds / mSeconds;
				// 移動を実行
				camera.fov = mPreviousFOV + (mFOV - mPreviousFOV) * rate;
			}
		}

		// 紐付け更新状態
		if (mBinder != null)
		{
			// 時間を経過させます
			if (mBindSeconds > 0f)
			{
				// The blend runs only while mBindSeconds is positive. Afterward the binder stays
				// at its target, and the rig simply copies its world pose below.
				mBindElapsedSeconds += Time.deltaTime;

				// 目標値と変更値を設定します
				if (mBindElapsedSeconds >= mBindSeconds)
				{
					// 最終値を設定します
					mBinder.localPosition = mBindPosition;
					mBinder.localRotation = mBindRotation;

					// 終了
					mBindSeconds = 0f;
					mBindElapsedSeconds = 0f;
				}
				else
				{
					// 比を求める
					float rate = mBindElapsedSeconds / mBindSeconds;
					// 移動を実行
					mBinder.localPosition = Vector3.Lerp(
						mBindPreviousPosition, mBindPosition,
						rate);
					mBinder.localRotation = Quaternion.Lerp(
						mBindPreviousRotation, mBindRotation,
						rate);
				}
			}

			// 同じ位置になるようにします
			mTransform.position = mBinder.position;
			mTransform.rotation = mBinder.rotation;
		}

		// 揺れをリセットします
		mQuakeOffset = Vector3.zero;

		// 生存ずれリストを操作します
		foreach (var quake in mQuakes)
		{
			// ずれを更新します
			quake.Update();
			// ずれを加算します
			mQuakeOffset += quake.GetOffset();
		}
		// 終了済みの削除
		mQuakes.RemoveAll(IsFinishQuake);

		// カメラが存在する場合
		if (MainCamera != null)
		{
			// 揺れを反映します(揺れ終わったら元の位置に戻ります)
			MainCamera.localPosition = mQuakeOffset;
			// 回転をリセットします
			MainCamera.localRotation = Quaternion.identity;
		}

		// エリアチェック
		if (mArea != null)
		{
			// Clamping runs after the binder copy, so it limits the rig but not the shake offset
			// on the child camera.
			Vector3 position = mTransform.position;

			// 最小値・最大値をチェックします
			position.x = Mathf.Clamp(position.x, mAreaMin.x, mAreaMax.x);
			position.z = Mathf.Clamp(position.z, mAreaMin.z, mAreaMax.z);

			// 補正後の位置を反映します
			mTransform.position = position;
		}
	}

	/// <summary>
	/// Used with RemoveAll after the loop, because removing items inside the foreach would break
	/// the enumeration.
	/// </summary>
	private static bool IsFinishQuake(QuakeParameter iQuake)
	{
		return iQuake.IsFinish();
	}
}
