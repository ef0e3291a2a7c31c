/*
 * Button group entry for a Porsion. SetUp stores it as the group's parameter, and UpdateStatus
 * fills the icon, name, description and price from it. SetSelected adds or removes a marker under
 * Selected. Price text turns red when the price exceeds the soul held by the player from
 * Player.GetMyself.
 */
using UnityEngine;

public class UI_Porsion : ELEZ_ButtonGroup
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public GameObject Background_On = null;
	public GameObject Background_Off = null;
	public UI_Resource Icon = null;
	public Transform Selected = null;
	public SpriteText Name = null;
	public SpriteText Description = null;
	public SpriteText Price = null;
	public float DescriptionMaxWidth = 0f;

	private bool mIsSelected = false;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetUp( Porsion iPorsion )
	{
		base.SetUp();
		base.SetParameter<Porsion>( iPorsion );
	}

	public Porsion GetPorsion()
	{
		return base.GetParameter<Porsion>();
	}

	public bool IsSelected()
	{
		return this.mIsSelected;
	}

	public void SetSelected( bool iIs )
	{
		// Returning on an unchanged state keeps a second marker from being created.
		if ( iIs == this.mIsSelected ) return;
		this.mIsSelected = iIs;

		if ( this.mIsSelected )
		{
			UI_Manager.CreateUI<Transform>( this.Selected, "UI_ItemSelected" );
		}
		else
		{
			// Deselecting removes every child under Selected, not only the marker created here.
			foreach ( Transform theChild in this.Selected )
			{
				GameObject.Destroy( theChild.gameObject );
			}
		}
	}

	public void UpdateStatus()
	{
		Porsion  thePorsion = this.GetPorsion();
		if ( thePorsion == null )
		{
			this.Background_On.SetActiveRecursively( false );
			this.Background_Off.SetActiveRecursively( true );
			this.Icon.ResetResource();
			this.Name.Text = string.Empty;
			this.Description.Text = string.Empty;
			this.Price.Text = string.Empty;
			// An empty entry also drops any selection.
			this.SetSelected( false );
		}
		else
		{
			this.Background_On.SetActiveRecursively( this.mIsSelected );
			this.Background_Off.SetActiveRecursively( this.mIsSelected == false );

			int  theCount  = thePorsion.GetPossessCount();
			bool theIsNotEnough = thePorsion.Price > Player.GetMyself().GetSoul();
			this.Price.SetColor( ( theIsNotEnough == false ) ? Color.white : Color.red );
			if ( this.mIsSelected && theCount > 0 )
			{
				theCount--;
			}
			
			this.Icon.SetResource( thePorsion.ID );
			this.Name.Text = thePorsion.Name;
			// Rate is shown as a truncated whole percentage: 0.375 becomes 37.
			this.Description.Text = string.Format( thePorsion.Description, (int) ( thePorsion.Rate * 100f ) );
			this.Price.Text = string.Format( "{0:N0}", thePorsion.Price );
			if ( this.Description.TotalWidth > this.DescriptionMaxWidth )
			{
				// Shrinks the description uniformly to fit: a width of 250 against a maximum of
				// 200 gives a scale of 0.8.
				float  theRate = this.DescriptionMaxWidth / this.Description.TotalWidth;
				this.Description.transform.localScale = new Vector3( theRate, theRate, 1f );
			}
			else
			{
				this.Description.transform.localScale = Vector3.one;
			}
			
		}
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	protected override void Awake()
	{
		base.Awake();

		this.mIsSelected = false;
	}
}
