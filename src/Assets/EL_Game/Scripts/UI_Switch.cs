/*
 * Shows SwitchOn for true and SwitchOff for false; either one may be left unset.
 */
using UnityEngine;

public class UI_Switch : MonoBehaviour {
	//----- params -----

	public GameObject SwitchOn;
	public GameObject SwitchOff;

	//----- accessor -----

	public void SetValue(bool iOnOff) {
		if(SwitchOn != null) {
			SwitchOn.SetActiveRecursively(iOnOff);
		}
		if(SwitchOff != null) {
			SwitchOff.SetActiveRecursively(!iOnOff);
		}
	}
}
