/*
 * Presents one item slot: an icon chosen by item ID, a count label, and optional selection and
 * claw markers. Optional parts are skipped when they are not assigned.
 */
using UnityEngine;

public class UI_Item : MonoBehaviour
{
	[SerializeField] public bool		IsDigitOnly;
	[SerializeField] public UI_Resource	Icon;
	[SerializeField] public UI_String	Count;
	[SerializeField] public SpriteText	CountText;
	[SerializeField] public GameObject	Selected;
	[SerializeField] public GameObject	Claw;

	public void SetEnabled(bool iIs)
	{
		gameObject.SetActiveRecursively(iIs);
	}

	public void SetItem(int iID)
	{
		Icon.SetResource(iID);
	}

	public void SetCount(int iCount)
	{
		// A count of 3 reads "x3", or "3" when IsDigitOnly is set.
		string lFormat = (IsDigitOnly) ? "{0}" : "x{0}";
		if(Count != null){ Count.SetString(string.Format(lFormat, iCount)); }
		if(CountText != null){ CountText.Text = string.Format(lFormat, iCount); }
	}

	public void SetCountColor(Color iColor)
	{
		// The colour applies only to CountText, not to the UI_String label.
		if(CountText != null){ CountText.SetColor(iColor); }
	}

	public void SetClaw(bool iIs)
	{
		if(Claw != null){ Claw.SetActiveRecursively(iIs); }
	}

	public void SetSelected(bool iIs)
	{
		if(Selected != null){ Selected.SetActiveRecursively(iIs); }
	}
}
