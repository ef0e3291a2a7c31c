using UnityEngine;

/// <summary>
/// ã‚³ãƒ¢ãƒ³ãƒ€ã‚¤ã‚¢ãƒ­ã‚°å‹•ä½œã‚¯ãƒ©ã‚¹
/// </summary>
public class Dialog_Common : UI_Dialog
{
	/// <summary>ã‚¢ãƒ¯ãƒ¼ã‚¯æ™‚åˆºæ¿€</summary>
	protected override void Awake()
	{
		base.Awake();

		//ãƒœã‚¿ãƒ³æ–‡å­—åˆ—ã‚’å¤‰æ›´
		if(Buttons.Length > 0) SetLabel(Buttons[0], "Dialog_Cancel");
		if(Buttons.Length > 1) SetLabel(Buttons[1], "Dialog_OK");
		if(Buttons.Length > 2) SetLabel(Buttons[2], "Dialog_Yes");
		if(Buttons.Length > 3) SetLabel(Buttons[3], "Dialog_No");
	}

	/// <summary>ãƒœã‚¿ãƒ³ãƒ©ãƒ™ãƒ«ã‚’æ–‡å­—åˆ—IDã‹ã‚‰èª­ã¿ã“ã¿ã€SpriteTextã«ã‚»ãƒƒãƒˆ</summary>
	private void SetLabel(Transform iButton, string iStringID)
	{
		if (iButton == null) return;

		SpriteText aTarget = iButton.GetComponentInChildren<SpriteText>();
		if(aTarget != null) aTarget.Text = GameStrings.GetString(iStringID);
	}
}
