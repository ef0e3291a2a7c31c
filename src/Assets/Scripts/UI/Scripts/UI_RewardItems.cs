using UnityEngine;
using System.Collections.Generic;

public class UI_RewardItems : MonoBehaviour
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public float  ItemSize = 0;
	public UI_Item[] Items = null;

	private int mCount = 0;
	
	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetUp( Dictionary<int,int> iItems )
	{
		this.mCount = 0;
		foreach ( KeyValuePair<int,int> theItem in iItems )
		{
			this.Items[ this.mCount ].SetEnabled( true );
			this.Items[ this.mCount ].SetItem( theItem.Key );
			this.Items[ this.mCount ].SetCount( theItem.Value );
			this.mCount++;
		}

		for ( int i = this.mCount; i < this.Items.Length; i++ )
		{
			this.Items[ i ].SetEnabled( false );
		}
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	private void Awake()
	{
		this.mCount = 0;
	}
}
