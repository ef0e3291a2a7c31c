/*
 * Shows a number and, beside it, either a text label or a formatted change, and turns on exactly
 * one of the Up, Zero and Down objects by sign. With a label the sign of the value drives the
 * markers; otherwise the sign of the change does. Numbers are shown as absolute values, so the
 * markers carry the sign. Nothing is shown until UpdateStatus runs.
 */
using UnityEngine;

public class UI_Parameter : MonoBehaviour
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public string       Format  = "{0:0.00}";

	public SpriteText   Value   = null;
	public SpriteText   Add     = null;
	public GameObject   Up      = null;
	public GameObject   Zero    = null;
	public GameObject   Down    = null;
	
	private string      mLabel  = string.Empty;
	private float       mValue  = 0f;
	private float       mAdd    = 0f;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetParameter( string iLabel, float iValue )
	{
		this.mLabel = iLabel;
		this.mValue = iValue;
		this.mAdd = 0f;
	}

	public void SetParameter( float iValue, float iAdd )
	{
		// A null label selects change mode, which Awake also starts in.
		this.mLabel = null;
		this.mValue = iValue;
		this.mAdd = iAdd;
	}

	public void UpdateStatus()
	{
		this.Value.Text = string.Format( this.Format, Mathf.Abs( this.mValue ) );
		this.Add.Text = ( this.mLabel != null ) ? this.mLabel :
			string.Format( this.Format, Mathf.Abs( this.mAdd ) );

		float  theValue = ( this.mLabel != null ) ? this.mValue : this.mAdd;
		this.Up.SetActiveRecursively( theValue > 0f );
		this.Zero.SetActiveRecursively( theValue == 0f );
		this.Down.SetActiveRecursively( theValue < 0f );
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	private void Awake()
	{
		this.mLabel = null;
		this.mValue = 0f;
		this.mAdd = 0f;
	}
}
