/*
 * Provides an on-screen analog stick. BootStick claims one touch by finger ID and fixes a base
 * point. Each frame, Update follows that touch and turns its offset from the base into a value
 * from 0 to 1 in length, with a dead zone. It also moves the cursor sprite to match. The sprites
 * fade in while a touch is held and fade out after it. Input ends when the touch ends, can no
 * longer be found, or the stick is disabled, and the value is then reset to zero.
 */
using UnityEngine;

public class UI_VirtualStick : MonoBehaviour
{
	public bool IsFixed;
	public Transform CursorBase;
	public Transform CursorPoint;
	public float FadeSeconds;
	public float MoveRadius;
	/// <summary>
	/// Dead-zone radius, in the same units as MoveRadius; offsets shorter than this give a zero
	/// value.
	/// </summary>
	public float StickPlay;
	private Vector2 mBasePoint;
	private Vector2 mCursorPoint;
	private Vector2 mValue;
	private Color mColor;
	private bool mIsEnabled;
	private bool mIsActive;
	private int mFingerID;

	public bool IsEnabled(){ return mIsEnabled; }
	public bool IsActive(){ return mIsActive; }
	public Vector2 GetValue(){ return mValue; }
	public float GetX(){ return mValue.x; }
	public float GetY(){ return mValue.y; }
	public void SetEnabled(bool iIs){ mIsEnabled = iIs; }
	public void SetValue(Vector2 iValue){ mValue = iValue; }

	public void BootStick(int iFingerID)
	{
		if(!mIsEnabled){ return; }
		// While one finger holds the stick, another finger cannot take it over.
		if(mIsActive){ return; }

		EL_InputManager.Touch lTouch = new EL_InputManager.Touch();
		if(EL_InputManager.GetTouchFromFingerID(out lTouch, iFingerID) == false){ return; }
		mIsActive = true;
		mFingerID = iFingerID;
		if(IsFixed){
			Vector3 lPos = CursorBase.position;
			mBasePoint.x = lPos.x;
			mBasePoint.y = lPos.y;
		}else{
			// Converts pixels to screen-centred units, scaled so the screen height spans
			// BASED_RESOLUTION.y; e.g. x=960 on a 1920-wide screen gives 0.
			mBasePoint.x = (lTouch.Position.x - Screen.width * 0.5f) * (UI_Manager.BASED_RESOLUTION.y / Screen.height);
			mBasePoint.y = (lTouch.Position.y - Screen.height * 0.5f) / Screen.height * UI_Manager.BASED_RESOLUTION.y;
		}
		mCursorPoint = mBasePoint;
		CursorBase.position = mBasePoint;
	}

	private void Awake()
	{
		mBasePoint = Vector2.zero;
		mCursorPoint = Vector2.zero;
		mColor = Color.white;
		mColor.a = 0.0f;
		mIsEnabled = true;
		mIsActive = false;
		mFingerID = 0;
	}

	private void Update()
	{
		EL_InputManager.Touch lTouch = new EL_InputManager.Touch();
		if(mIsActive){
			if(mIsEnabled == false
			|| EL_InputManager.GetTouchFromFingerID(out lTouch, mFingerID) == false
			|| lTouch.Phase == TouchPhase.Ended){
				mValue = Vector2.zero;
				mIsActive = false;
			}else{
				mValue.x = (lTouch.Position.x - Screen.width * 0.5f) * (UI_Manager.BASED_RESOLUTION.y / Screen.height);
				mValue.y = (lTouch.Position.y - Screen.height * 0.5f) / Screen.height * UI_Manager.BASED_RESOLUTION.y;
				// The value becomes the offset from the base point, not an absolute position.
				mValue -= mBasePoint;
			}
			// Example with MoveRadius 100 and StickPlay 20: an offset of 60 gives (60-20)/80 =
			// 0.5, and an offset of 150 clamps to 1. After release the value is zero, so the
			// cursor returns to the base.
			float lRange = MoveRadius - StickPlay;
			float lCursorRange = Mathf.Clamp(mValue.magnitude - StickPlay, 0.0f, lRange);
			float lCursorRate = lCursorRange / lRange;
			mValue.Normalize();
			mValue *= lCursorRate;
			mCursorPoint = mBasePoint + mValue * MoveRadius;
			Vector3 lCursorPos = Vector3.zero;
			lCursorPos.x = mCursorPoint.x;
			lCursorPos.y = mCursorPoint.y;
			lCursorPos.z = -1.0f;
			CursorPoint.position = lCursorPos;
		}
		if(mIsActive){
			// FadeSeconds is the time taken to fade fully from transparent to opaque or back.
			mColor.a = Mathf.Min(mColor.a + Time.deltaTime / FadeSeconds, 1.0f);
		}else{
			mColor.a = Mathf.Max(mColor.a - Time.deltaTime / FadeSeconds, 0.0f);
		}
		// Fixed sticks keep their colour; only floating ones fade.
		if(IsFixed == false){
			CursorBase.GetComponent<UIButton>().SetColor(mColor);
			CursorPoint.GetComponent<UIButton>().SetColor(mColor);
		}
	}
}
