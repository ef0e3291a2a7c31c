using UnityEngine;

/// <summary>
/// ã‚¹ã‚­ãƒ«ãƒ©ãƒ³ã‚¯ã‚¢ãƒƒãƒ—ãƒ€ã‚¤ã‚¢ãƒ­ã‚°å‡¦ç†
/// </summary>
public class Dialog_UnlockSkill : UI_Dialog
{
	/// <summary>ã‚¹ã‚­ãƒ«ã‚¢ã‚¤ã‚³ãƒ³</summary>
	public UI_Resource	Icon;
	/// <summary>ã‚¹ã‚­ãƒ«å</summary>
	public SpriteText	Name;
	/// <summary>ã‚¹ã‚­ãƒ«èª¬æ˜Ž</summary>
	public SpriteText	Description;
	/// <summary>é­‚æ•°</summary>
	public SpriteText	Soul;

	/// <summary>ç”Ÿæˆã™ã‚‹ã‚¹ã‚­ãƒ«ãƒ©ãƒ³ã‚¯</summary>
	private Skill	mSkill;

	/// <summary>é©ç”¨ã™ã‚‹ã‚¹ã‚­ãƒ«é–‹æ”¾æƒ…å ±ã‚’å–å¾—</summary>
	public Skill	GetSkill()
	{
		return mSkill;
	}

    /// <summary>é©ç”¨ã™ã‚‹ã‚¹ã‚­ãƒ«ã‚’è¨­å®šã—ã¦SetUp</summary>
	public bool		SetUp(Skill iSkill)
	{
		mSkill = iSkill;
		
		//æ¬¡ã®ãƒ¬ãƒ™ãƒ«ãƒ‡ãƒ¼ã‚¿å–å¾—
		Skill.Level aNextLevel = mSkill.GetNextLevel();
		if (aNextLevel == null)
		{
			//æ¬¡ã®ãƒ¬ãƒ™ãƒ«ãƒ‡ãƒ¼ã‚¿ãŒãªã„å ´åˆã¯å¤±æ•—
			return false;
		}

		//è¡¨ç¤ºæƒ…å ±è¨­å®š
		string aMessage = GameStrings.GetString("Dialog_SkillUnlock_Message");
		if (!base.SetUp(aMessage, new int[] { 2, 3 }))
		{
			return false;
		}

		Icon.SetResource(mSkill.ID);
		Name.Text = mSkill.Name;
		Description.Text = mSkill.Description;
		Description.Text = string.Format(mSkill.Description, aNextLevel.Parameter);
		Soul.Text = string.Format("{0:N0}", aNextLevel.Soul);

		return true;
	}

	/// <summary>ã‚¢ãƒ¯ãƒ¼ã‚¯æ™‚åˆºæ¿€</summary>
	protected override void Awake()
	{
		base.Awake();

		mSkill = null;
		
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
		if(aTarget!=null) aTarget.Text = GameStrings.GetString(iStringID);
	}
}
