/*
 * Compares a player's stats with those of the player returned by Player.GetMyself when Awake runs.
 * UpdateStatus gives each of the four rows the baseline value and the difference, so each row's
 * markers show whether that stat rises or falls.
 */
using UnityEngine;

public class UI_Parameters : MonoBehaviour
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public UI_Parameter HP     = null;
	public UI_Parameter Attack = null;
	public UI_Parameter Speed  = null;
	
	public UI_Parameter AttackSpeed = null;

	/// <summary>
	/// Baseline captured once in Awake; UpdateStatus relies on it.
	/// </summary>
	private Player   mOriginal = null;
	private Player   mPlayer   = null;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetPlayer( Player iPlayer )
	{
		this.mPlayer = iPlayer;
	}

	public void UpdateStatus()
	{
		// With no player every current stat reads 0, so each row shows a fall by its whole
		// baseline: HP 100 gives a change of −100.
		float  theHP    = ( this.mPlayer != null ) ? this.mPlayer.GetHP() : 0f;
		float  theAttack = ( this.mPlayer != null ) ? this.mPlayer.GetAttack() : 0f;
		float  theSpeed = ( this.mPlayer != null ) ? this.mPlayer.GetSpeed() : 0f;
		float  theAttackSpeed = ( this.mPlayer != null ) ? this.mPlayer.GetAttackSpeed() : 0f;

		this.HP.SetParameter( this.mOriginal.GetHP(), theHP - this.mOriginal.GetHP() );
		this.HP.UpdateStatus();
		
		this.Attack.SetParameter( this.mOriginal.GetAttack(), theAttack - this.mOriginal.GetAttack() );
		this.Attack.UpdateStatus();
		
		this.Speed.SetParameter( this.mOriginal.GetSpeed(), theSpeed - this.mOriginal.GetSpeed() );
		this.Speed.UpdateStatus();
	
		this.AttackSpeed.SetParameter( this.mOriginal.GetAttackSpeed(), theAttackSpeed - this.mOriginal.GetAttackSpeed() );
		this.AttackSpeed.UpdateStatus();
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	private void Awake()
	{
		this.mOriginal = Player.GetMyself();
		this.mPlayer = null;
	}
}
