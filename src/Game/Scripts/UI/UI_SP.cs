using UnityEngine;

public class UI_SP : MonoBehaviour
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public bool IsAutoUpdate = false;
	public SpriteText Value = null;

	private int mCurrentSP = 0;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void UpdateStatus()
	{
		this.mCurrentSP = Player.GetMyself().GetSP();
		this.Value.Text = string.Format( "{0}", this.mCurrentSP );
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	private void Update()
	{
		if ( this.IsAutoUpdate )
		{
			this.UpdateStatus();
		}
	}
}
