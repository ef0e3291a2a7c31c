/*
 * Snaps a scrolling list to whole pages along one axis, chosen by IsVertical. While a touch is
 * held, or while last frame's speed stays at or above the slip threshold, it only tracks which
 * page the scroll is nearest. Otherwise it picks a target page, stops the base class's momentum
 * and eases the scroll toward that page. A release fast enough to reach the swap threshold steps
 * one page from the page where the gesture began. Velocity is read after base.Update each frame,
 * so each decision uses the previous frame's motion.
 */
using UnityEngine;

public class UI_PagingList : UI_ScrollList
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public bool           IsVertical          = false;
	public Vector2        AutoSlipVelocity    = Vector2.zero;
	public Vector2        AutoSwapVelocity    = Vector2.zero;

	private int           mCurrentPage        = 0;
	/// <summary>
	/// Page at which the current gesture began, or -1 when no gesture is in progress; a fast
	/// release steps at most one page from it.
	/// </summary>
	private int           mTapStartPage       = 0;
	private Vector2       mLastVelocity       = Vector2.zero;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetCurrentPage( int iPage )
	{
		this.mCurrentPage = iPage;
		this.mLastVelocity = Vector2.zero;
	}
	
	public int GetCurrentPage()
	{
		return this.mCurrentPage;
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	protected override void Awake()
	{
		base.Awake();

		this.mCurrentPage = this.CalculateCurrentPage();
		this.mTapStartPage = -1;
		this.mLastVelocity = Vector2.zero;
	}

	protected override void Update()
	{
		float  thePagingVelocityMin  = 0f;
		float  thePagingVelocityMax  = 0f;
		float  theVelocity         = 0f;
		float  thePageSize         = 0f;
		float  thePageSpan         = 0f;
		float  theScroll           = 0f;
		float  theScrollMax        = 0f;

		if ( IsVertical )
		{
			thePagingVelocityMin = AutoSlipVelocity.y;
			thePagingVelocityMax = AutoSwapVelocity.y;
			theVelocity          = mLastVelocity.y;
			thePageSize          = Size.y;
			thePageSpan          = Span.y;
			// Scroll and velocity are negated throughout, so offsets grow positive as the list
			// advances and page N starts at N times the page stride.
			theScroll            = -GetScroll().y;
			theScrollMax         = GetScrollMax().y;
		}
		else
		{
			thePagingVelocityMin = AutoSlipVelocity.x;
			thePagingVelocityMax = AutoSwapVelocity.x;
			theVelocity          = mLastVelocity.x;
			thePageSize          = Size.x;
			thePageSpan          = Span.x;
			theScroll            = -GetScroll().x;
			theScrollMax         = GetScrollMax().x;
		}

		// Touch
		EL_InputManager.Touch  theTouch;
		// The slip branch is taken only when AutoSlipVelocity is non-zero as a whole vector.
		if ( IsEnabled() &&
		     ( EL_InputManager.GetTouch( out theTouch ) ||
		       ( this.AutoSlipVelocity != Vector2.zero && Mathf.Abs( theVelocity ) >= thePagingVelocityMin ) ) )
		{
			if ( this.mTapStartPage == -1 )
			{
				this.mTapStartPage = this.GetCurrentPage();
			}
			
			this.mCurrentPage = this.CalculateCurrentPage();
		}
		else
		{
			if ( theVelocity <= -thePagingVelocityMax )
			{
				this.mCurrentPage = Mathf.Max( this.mTapStartPage - 1, 0 );
			}
			else if ( theVelocity >= thePagingVelocityMax )
			{
				this.mCurrentPage = Mathf.Min( this.mTapStartPage + 1, this.GetItemCount() - 1 );
			}
			this.Stop();
			
			this.mTapStartPage = -1;
			
			// Target offset is page times (size + span), capped at the scroll limit; with size
			// 300, span 20 and page 2 that is 640.
			float  theScrollValue = Mathf.Min( ( thePageSize + thePageSpan ) * this.mCurrentPage, theScrollMax );
			float  theScrollDelta = theScrollValue - theScroll;
			if ( theScrollDelta > 0f )
			{
				// Moves BackRate of the remaining gap, but at least 0.5 per frame, and never past
				// the target: a gap of 100 with BackRate 0.2 moves 20, and a gap of 1 moves 0.5.
				theScroll = Mathf.Min( theScroll + Mathf.Max( theScrollDelta * this.BackRate, 0.5f ), theScrollValue );
			}
			else
			{
				// A zero gap also lands here, where the result is clamped back to the target, so
				// the scroll stays put.
				theScroll = Mathf.Max( theScroll + Mathf.Min( theScrollDelta * this.BackRate, -0.5f ), theScrollValue );
			}
			this.SetScroll( new Vector2( IsVertical == false ? -theScroll : 0f, IsVertical ? -theScroll : 0f ) );
		}

		base.Update();
		this.mLastVelocity = -this.GetVelocity();
	}

	//--------------------------------
	// Private Methods
	//--------------------------------
	private int CalculateCurrentPage()
	{
		float  thePageSize = this.Size.x;
		float  thePageSpan = this.Span.x;
		if ( IsVertical )
		{
			thePageSize = this.Size.y;
			thePageSpan = this.Span.y;
		}

		Vector2  theScroll = -this.GetScroll();
		int      thePage   = 0;
		// Page boundaries lie halfway between page starts: with size 300 and span 20 the first
		// limit is 160 and the next 480, so a scroll of 170 gives page 1. The loop stops at the
		// last item, so an empty or one-item list gives page 0.
		float    theLimit  = ( thePageSize + thePageSpan ) * 0.5f;
		for ( ; thePage < this.GetItemCount() - 1; thePage++ )
		{
			if ( ( IsVertical ? theScroll.y : theScroll.x ) < theLimit )
			{
				break;
			}
			theLimit += thePageSize + thePageSpan;
		}

		return thePage;
	}
}
