/*
 * Keeps a 0..1 slider value and mirrors it into a gauge, whose end point places the Slider handle.
 * The component stays disabled until StartSampling enables it on a touch. Update then maps
 * horizontal finger travel onto the value and disables itself once no touch is reported, so
 * enabled doubles as the sampling flag.
 */
using UnityEngine;

public class UI_Slider : MonoBehaviour
{	
	public bool SetUpOnStart = false;

	public ELEZ_Gauge Gauge;
	public Transform Slider;

	private float mValue;
	private Vector2 mSamplingPoint;
	private float mSamplingValue;

	public void SetUp()
	{
		// Sets the gauge up only while it reports zero length, since the touch conversions below
		// divide by that length.
		if( Gauge.GetLength( 1.0f ) == 0.0f )
		{
			Gauge.SetUp();
		}

		UpdateStatus();
	}
	
	public float GetValue()
	{
		return mValue;
	}
	
	public void SetValue( float iValue )
	{
		mValue = Mathf.Clamp( iValue, 0.0f, 1.0f );
		
		UpdateStatus();
	}

	public void StartSampling( bool iIsAbsolute )
	{
		if( IsSampling() == true )
		{
			return;
		}

		EL_InputManager.Touch tTouch;
		if( EL_InputManager.GetTouch( out tTouch ) == false )
		{
			return;
		}

		// 絶対量.
		if( iIsAbsolute == true )
		{
			Vector2 tResolution = UI_Manager.BASED_RESOLUTION;
			// Converts the touch x into base-resolution units measured from the screen centre. For
			// example, with a 1080 px screen, a base width of 720 and a touch at 810, this gives
			// (810-540)*720/1080 = 180.
			float tXPos = ( tTouch.Position.x - Screen.width * 0.5f ) * ( tResolution.x / Screen.width );
			// mSamplingValue stays unclamped here while SetValue clamps, so a drag begun off the
			// track must travel back past the edge before the value changes.
			mSamplingValue = ( tXPos - ( transform.position.x + Gauge.GetStart().x ) ) / ( Gauge.GetLength( 1.0f ) );
			SetValue( mSamplingValue );
		}
		// 相対量.
		else
		{
			mSamplingValue = mValue;
		}

		mSamplingPoint = tTouch.Position;

		enabled = true;
	}

	public bool IsSampling()
	{
		return enabled;
	}

	void Awake()
	{
		mValue = 0.0f;
		mSamplingPoint = Vector2.zero;
		mSamplingValue = mValue;
	}

	// Use this for initialization
	void Start()
	{
		if( SetUpOnStart == true )
		{
			SetUp();
		}

		// Runs after the optional setup, so Update only runs between StartSampling and the loss of
		// the touch.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		EL_InputManager.Touch tTouch;
		if( EL_InputManager.GetTouch( out tTouch ) == false )
		{
			enabled = false;

			return;
		}

		if( ( tTouch.Phase == TouchPhase.Moved ) || ( tTouch.Phase == TouchPhase.Stationary ) )
		{
			Vector2 tResolution = UI_Manager.BASED_RESOLUTION;	// 基準解像度.
			// Measured from the initial touch each frame, so the value follows total displacement
			// rather than summing per-frame steps.
			float tXPosDiff = ( tTouch.Position.x - mSamplingPoint.x ) * ( tResolution.x / Screen.width );
			float tValueDiff = tXPosDiff / ( Gauge.GetLength( 1.0f ) );

			SetValue( Mathf.Clamp( mSamplingValue + tValueDiff, 0.0f, 1.0f ) );
		}
	}
		
	private void UpdateStatus()
	{
		Gauge.SetValue( mValue );

		Vector3 tLocalPosition = Slider.localPosition;
		// Only x is replaced, so the handle keeps its own y and z while tracking the gauge's
		// filled edge.
		tLocalPosition.x = Gauge.GetEnd().x;
		Slider.localPosition = tLocalPosition;
	}
}
