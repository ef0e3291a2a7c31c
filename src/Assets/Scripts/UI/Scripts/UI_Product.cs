using UnityEngine;

public class UI_Product : ELEZ_ButtonGroup
{
	/// <summary>
	/// The icon ID is the index + 1, so order matters here.
	/// </summary>
	private static readonly string[] PRODUCT_BINDS = new string[]
	{
		"grimreaper_soul_001",
		"grimreaper_soul_002",
		"grimreaper_soul_003",
		"grimreaper_soul_004",
		"grimreaper_soul_005",
		"grimreaper_release_ad"
	};

	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public UI_Resource Icon = null;
	public SpriteText Name = null;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetUp( Product iProduct )
	{
		// Stored before the null check, so a null product is recorded as well.
		this.SetParameter<Product>( iProduct );

		if ( iProduct == null )
		{
			this.Icon.ResetResource();
			this.Name.Text = string.Empty;
		}
		else
		{
			// A product ID not in the list keeps icon ID 0.
			int  theIconID  = 0;
			for ( int theIndex = 0; theIndex < PRODUCT_BINDS.Length; theIndex++ )
			{
				if ( PRODUCT_BINDS[ theIndex ] == iProduct.ID )
				{
					theIconID = theIndex + 1;
					break;
				}
			}
			
			this.Icon.SetResource( theIconID );
			this.Name.Text = iProduct.Name;
		}
	}

	public void UpdateStatus()
	{
	}
}
