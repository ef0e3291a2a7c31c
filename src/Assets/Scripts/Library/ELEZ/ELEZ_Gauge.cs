/*
 * Scales and moves Bar so it fills a fraction of a fixed length from the left edge. Awake stores
 * Bar's starting scale and SetUp measures the full length from it. SetValue clamps to 0 to 1,
 * narrows the bar's x scale by that value, then centers it between the left edge and the value's
 * end.
 */
using UnityEngine;

/// <summary>
/// 値(0〜1)に合わせて左端から右へ伸びる棒ゲージ.
/// </summary>
public class ELEZ_Gauge : MonoBehaviour
{
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// 伸び縮みする棒. 幅は UIButton の幅(なければ横の拡大率).
	/// </summary>
	public Transform Bar;

	private float mLength = 0.0f;
	/// <summary>
	/// Starts at 1 so the first SetUp shows a full bar.
	/// </summary>
	private float mValue = 1.0f;
	private Vector3 mScale = Vector3.one;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 値に対するゲージの長さを取得する.
	/// </summary>
	public float GetLength(float iValue)
	{
		return mLength * iValue;
	}

	/// <summary>
	/// ゲージの左端(ローカル座標).
	/// </summary>
	public Vector3 GetStart()
	{
		return Vector3.left * (mLength * 0.5f);
	}

	/// <summary>
	/// 現在の値でのゲージの右端(ローカル座標).
	/// </summary>
	public Vector3 GetEnd()
	{
		return GetStart() + Vector3.right * GetLength(mValue);
	}

	public void SetValue(float iValue)
	{
		mValue = Mathf.Clamp(iValue, 0.0f, 1.0f);
		// A zero length, from a zero scale or width, leaves the bar untouched, though the clamped
		// value is kept.
		if(mLength == 0.0f) { return; }

		Vector3 aScale = mScale;
		aScale.x = mScale.x * mValue;
		Bar.localScale = aScale;

		Vector3 aPosition = Bar.localPosition;
		// Centering keeps the left edge fixed: e.g. length 10 and value 0.4 give start -5, width
		// 4, center -3.
		aPosition.x = GetStart().x + GetLength(mValue) * 0.5f;
		Bar.localPosition = aPosition;
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// 棒の長さを測る.
	/// </summary>
	public void SetUp()
	{
		UIButton aButton = Bar.GetComponent<UIButton>();
		// Without a UIButton the x scale itself is the length, so the bar counts as one unit wide
		// at scale 1.
		mLength = aButton != null ? aButton.width * mScale.x : mScale.x;
		SetValue(mValue);
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	private void Awake()
	{
		// Read before SetUp so later SetUp calls measure from the original scale, not a shrunken
		// one.
		mScale = Bar.localScale;
		SetUp();
	}
}
