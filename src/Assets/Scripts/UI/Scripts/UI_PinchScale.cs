/*
 * Turns a two-finger pinch into a scale value clamped between a minimum and a maximum. Each frame
 * it re-finds the two tracked fingers by ID and fills empty slots from current touches inside
 * PinchArea. While two fingers are held, it changes the scale by the change in their distance. The
 * first frame with a new pair only records the distance, so the scale never jumps when a pinch
 * starts.
 */
using UnityEngine;

public class UI_PinchScale : MonoBehaviour
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public UI_Area  PinchArea = null;

	public float    ScaleRate = 1f;
	
	private bool    mEnabled  = false;
	
	private bool    mIsSampling = false;
	/// <summary>
	/// Slots for the two tracked finger IDs; -1 marks an empty slot.
	/// </summary>
	private int[]   mFingerIDs  = null;
	
	private float   mScale        = 0f;
	private float   mScaleMin     = 0f;
	private float   mScaleMax     = 0f;
	private float   mPreviousLength  = 0f;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetEnabled( bool iEnabled )
	{
		this.mEnabled = iEnabled;
	}

	public bool IsEnabled()
	{
		return this.mEnabled;
	}

	public bool IsSampling()
	{
		return this.mIsSampling;
	}

	public void SetScale( float iScale )
	{
		// Clamps against the current limits, so set the minimum and maximum first; Awake leaves
		// them at 0 and 1.
		this.mScale = Mathf.Clamp( iScale, this.mScaleMin, this.mScaleMax );
	}
	
	public float GetScale()
	{
		return this.mScale;
	}
	
	public void SetScaleMin( float iScale )
	{
		this.mScaleMin = iScale;
	}
	
	public float GetScaleMin()
	{
		return this.mScaleMin;
	}
	
	public void SetScaleMax( float iScale )
	{
		this.mScaleMax = iScale;
	}
	
	public float GetScaleMax()
	{
		return this.mScaleMax;
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	protected virtual void Awake()
	{
		this.mEnabled = true;
		this.mIsSampling = false;
		this.mFingerIDs = new int[ 2 ];
		this.mFingerIDs[ 0 ] = -1;
		this.mFingerIDs[ 1 ] = -1;
		this.mScale = 0f;
		this.mScaleMin = 0f;
		this.mScaleMax = 1f;
		this.mPreviousLength = 0f;
	}

	protected virtual void Update()
	{
		this.UpdateScale();
	}

	//--------------------------------
	// Internal Methods
	//--------------------------------
	protected void UpdateScale()
	{
		EL_InputManager.Touch[]  theSamples  = new EL_InputManager.Touch[ 2 ];
		int                      theCount    = 0;
		
		if ( this.mEnabled )
		{
			// Hold down and sampling
			if ( EL_InputManager.GetTouchFromFingerID( out theSamples[ theCount ], this.mFingerIDs[ 0 ] ) )
			{
				// Found fingers are packed from slot 0, so if only the second finger is still down
				// it moves into the first slot.
				this.mFingerIDs[ theCount ] = theSamples[ theCount ].FingerID;
				theCount++;
			}
			if ( EL_InputManager.GetTouchFromFingerID( out theSamples[ theCount ], this.mFingerIDs[ 1 ] ) )
			{
				this.mFingerIDs[ theCount ] = theSamples[ theCount ].FingerID;
				theCount++;
			}
			
			if ( theCount < 2 )
			{
				this.mIsSampling = false;
			}
			
			// Find new ID
			for ( int theIndex = 0; theIndex < EL_InputManager.GetTouchCount(); theIndex++ )
			{
				if ( theCount >= 2 ) break;
				EL_InputManager.GetTouch( out theSamples[ theCount ], theIndex );
				
				// Skips the touch already held in slot 0, so one finger cannot fill both slots.
				if ( theCount >= 1 && this.mFingerIDs[ 0 ] == theSamples[ 1 ].FingerID )
					continue;
				
				// With no PinchArea, a touch anywhere can start a pinch.
				if ( this.PinchArea == null || this.PinchArea.IsArea( theSamples[ theCount ].Position ) )
				{
					this.mFingerIDs[ theCount ] = theSamples[ theCount ].FingerID;
					theCount++;
				}
			}
			
			// Get Distance
			if ( theCount == 2 )
			{
				float  theLength = ( theSamples[ 0 ].Position - theSamples[ 1 ].Position ).magnitude;
				if ( this.mIsSampling )
				{
					// The step is proportional to the current scale: scale 1, ScaleRate 0.01 and
					// fingers moving from 100 to 120 apart give 1.2 before clamping. A scale of 0
					// therefore never changes by pinching.
					this.mScale = Mathf.Clamp( this.mScale + ( theLength - this.mPreviousLength ) * ( this.ScaleRate * this.mScale ), this.mScaleMin, this.mScaleMax );
				}
				this.mPreviousLength = theLength;
				this.mIsSampling = true;
			}
			else
			{
				this.mIsSampling = false;
			}
		}
		else
		{
			this.mIsSampling = false;
		}
	}
}
