/*
 * Drag scrolling with momentum and springy limits. A touch that begins inside ScrollArea starts
 * sampling. Each moving frame turns the finger delta times ScrollRate into velocity and records
 * it, and on release the velocity becomes the average of the recorded samples. Every frame the
 * scroll adds the velocity and the velocity decays. When not sampling, the scroll is pulled back
 * toward the allowed range.
 */
using UnityEngine;

public class UI_Scroll : MonoBehaviour
{
	//--------------------------------
	// Constants
	//--------------------------------
	private const int SAMPLING_FRAME = 8;
	
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public UI_Area ScrollArea = null;
	
	public float   ScrollRate = 1f;
	/// <summary>
	/// Each frame the velocity is multiplied by this, so a release at 10 with 0.9 coasts about
	/// 10/(1−0.9) = 100 units in total.
	/// </summary>
	public float   DecayRate = 0.9f;
	public float   BackRate = 0.2f;
	
	private bool      mEnabled      = false;
	
	private Vector2   mPosition     = Vector2.zero;
	private Vector2   mVelocity     = Vector2.zero;
	
	private bool      mIsSampling   = false;
	private Vector2[] mSamples      = null;
	private int       mSampleIndex  = 0;
	
	private Vector2   mScroll       = Vector2.zero;
	private Vector2   mScrollMin    = Vector2.zero;
	private Vector2   mScrollMax    = Vector2.zero;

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

	public Vector2 GetVelocity()
	{
		return this.mVelocity;
	}

	/// <summary>
	/// Not clamped here; the pull-back happens in later updates once sampling has ended.
	/// </summary>
	public void SetScroll( Vector2 iScroll )
	{
		this.mScroll = iScroll;
	}
	
	public Vector2 GetScroll()
	{
		return this.mScroll;
	}
	
	public void SetScrollMin( Vector2 iScroll )
	{
		this.mScrollMin = iScroll;
	}
	
	public Vector2 GetScrollMin()
	{
		return this.mScrollMin;
	}
	
	public void SetScrollMax( Vector2 iScroll )
	{
		this.mScrollMax = iScroll;
	}
	
	public Vector2 GetScrollMax()
	{
		return this.mScrollMax;
	}

	public void Stop()
	{
		this.mVelocity = Vector2.zero;
		// Clearing the samples makes an Ended phase with no recorded movement release at zero
		// velocity.
		this.InitializeSamples();
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	protected virtual void Awake()
	{
		this.mEnabled = true;
		this.mPosition = Vector2.zero;
		this.mVelocity = Vector2.zero;
		this.mIsSampling = false;
		this.mSamples = new Vector2[ SAMPLING_FRAME ];
		this.mSampleIndex = 0;
		this.mScroll = Vector2.zero;
		this.mScrollMin = Vector2.zero;
		this.mScrollMax = Vector2.zero;
		this.InitializeSamples();
	}

	protected virtual void Update()
	{
		this.UpdateScroll();
	}

	//--------------------------------
	// Internal Methods
	//--------------------------------
	protected void UpdateScroll()
	{
		// Touch
		EL_InputManager.Touch  theTouch;
		if ( this.mEnabled && EL_InputManager.GetTouch( out theTouch ) )
		{
			if ( theTouch.Phase == TouchPhase.Began )
			{
				if ( this.ScrollArea == null || this.ScrollArea.IsArea( theTouch.Position ) )
				{
					this.mIsSampling = true;
					this.mPosition = theTouch.Position;
					this.InitializeSamples();
				}
			}
			else if ( theTouch.Phase == TouchPhase.Ended )
			{
				// Sampling stays on until the next frame without a touch, so the pull-back is
				// skipped on the release frame.
				this.mVelocity = this.GetSamplesVelocity();
				this.InitializeSamples();
			}
			else if ( this.mIsSampling )
			{
				this.mVelocity = ( theTouch.Position - this.mPosition ) * this.ScrollRate;
				// The y delta is negated, so scroll y moves opposite to the finger's y.
				this.mVelocity.y *= -1f;
				this.mPosition = theTouch.Position;
				this.AddSample( this.mVelocity );
			}
		}
		else
		{
			this.mIsSampling = false;
		}
		
		// Decay
		this.mScroll += this.mVelocity;
		this.mVelocity *= this.DecayRate;

		// Clamp
		if ( this.mIsSampling == false )
		{
			Vector2  theDelta = Vector2.zero;

			// The limits are stored as positive values and compared against the negated scroll, so
			// the allowed range runs from −max up to −min. With min 0, a scroll x of 50 gives a
			// gap of −50, and BackRate 0.2 moves it 10 back this frame.
			if ( this.mScroll.x > -this.mScrollMin.x )
			{
				theDelta.x = -this.mScrollMin.x - this.mScroll.x;
			}
			if ( this.mScroll.x < -this.mScrollMax.x )
			{
				theDelta.x = -this.mScrollMax.x - this.mScroll.x;
			}
			if ( this.mScroll.y > -this.mScrollMin.y )
			{
				theDelta.y = -this.mScrollMin.y - this.mScroll.y;
			}
			if ( this.mScroll.y < -this.mScrollMax.y )
			{
				theDelta.y = -this.mScrollMax.y - this.mScroll.y;
			}

			this.mScroll += theDelta * this.BackRate;
		}
	}

	//--------------------------------
	// Sampling Methods
	//--------------------------------
	private void InitializeSamples()
	{
		this.mSampleIndex = 0;
		for ( int theIndex = 0; theIndex < SAMPLING_FRAME; theIndex++ )
		{
			this.AddSample( Vector2.zero );
		}
	}

	private void AddSample( Vector2 iSample )
	{
		this.mSamples[ this.mSampleIndex ] = iSample;
		// Wraps the write position over the fixed ring, so only the last SAMPLING_FRAME samples
		// are kept.
		this.mSampleIndex = ( this.mSampleIndex += 1 ) % SAMPLING_FRAME;
	}

	private Vector2 GetSamplesVelocity()
	{
		Vector2  theVelocity = Vector2.zero;
		for ( int theIndex = 0; theIndex < SAMPLING_FRAME; theIndex++ )
		{
			theVelocity += this.mSamples[ theIndex ];
		}
		theVelocity /= SAMPLING_FRAME;
		return theVelocity;
	}
}
