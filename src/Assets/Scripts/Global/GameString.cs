/*
 * Localized string that carries an ID used as its map key.
 */
using UnityEngine;

[System.Serializable]
public class GameString : Localize.String, EL_IDMapValue<string>
{
	public string ID;

	#region EL_IDMapValue
	
	public string GetID()
	{
		return ID;
	}
	
	#endregion
}
