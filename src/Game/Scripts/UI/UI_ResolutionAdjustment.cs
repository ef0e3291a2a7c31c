/*
 * Stretches its transform on one axis to counter a width scale factor passed to
 * OnResolutionAdjustment. WIDTH divides x by the factor and HEIGHT multiplies y by it. AUTO picks
 * HEIGHT below 1 and WIDTH otherwise, so a factor of 0.8 scales y by 0.8 and a factor of 1.25
 * scales x by 0.8. Unless IsUpdateAdjustment is set, Start disables the component, so LateUpdate
 * never reapplies changes to Scale.
 */
using UnityEngine;

public class UI_ResolutionAdjustment : MonoBehaviour, UI_IBase
{
	public enum AdjustType
	{
		AUTO,
		WIDTH,
		HEIGHT
	}
	
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public AdjustType   AdjustmentType     = AdjustType.AUTO;
	public bool         IsUpdateAdjustment = false;

	private Transform   mTransform         = null;
	private Vector3     mCurrentScale      = Vector3.one;
	private float       mCurrentScaleWidth = 0f;
	
	private AdjustType  mType              = AdjustType.AUTO;
	private float       mRate              = 1f;

	public Vector3     Scale    = Vector3.one;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void OnResolutionAdjustment( float iScaleWidth )
	{
		// Awake records 1 as the current factor, so a first call with exactly 1 changes nothing.
		if ( iScaleWidth == this.mCurrentScaleWidth ) return;
		this.mType = this.AdjustmentType == AdjustType.AUTO ?
			( iScaleWidth < 1f ? AdjustType.HEIGHT : AdjustType.WIDTH ) : this.AdjustmentType;
		switch ( this.mType )
		{
		case AdjustType.WIDTH:  this.mRate = 1f / iScaleWidth; break;
		case AdjustType.HEIGHT: this.mRate = iScaleWidth;      break;
		}
		this.Adjustment();
		this.mCurrentScaleWidth = iScaleWidth;
	}
	
	//--------------------------------
	// Internal Methods
	//--------------------------------
	private void Adjustment()
	{
		Vector3  theScale = this.Scale;
		switch ( mType )
		{
		case AdjustType.WIDTH:  theScale.x *= this.mRate; break;
		case AdjustType.HEIGHT: theScale.y *= this.mRate; break;
		}
		mTransform.localScale = theScale;
		// Records the base scale, not the adjusted one, so LateUpdate reapplies only when Scale
		// itself changes.
		mCurrentScale = this.Scale;
	}
	
	private void UpdateScale()
	{
		if ( this.Scale != this.mCurrentScale )
		{
			this.Adjustment();
		}
	}
	
	//--------------------------------
	// Built-in Methods
	//--------------------------------
	private void Awake()
	{
		this.mTransform = this.transform;
		this.mCurrentScale = this.Scale;
		this.mCurrentScaleWidth = 1f;
		this.mType = this.AdjustmentType;
		this.mRate = 1f;
		if ( this.IsUpdateAdjustment == false )
		{
			// Without live updates, the transform's own scale becomes the base.
			this.Scale = this.mTransform.localScale;
		}
	}
	
	private void Start()
	{
		this.enabled = this.IsUpdateAdjustment;
	}
	
	private void LateUpdate()
	{
		this.UpdateScale();
	}
}
