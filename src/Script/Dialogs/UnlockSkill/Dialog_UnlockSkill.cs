/*
 * Fills a dialog that offers raising a skill to its next level. SetUp stores the skill, reads its
 * next level, prepares the base dialog with a localized message, then shows the skill's icon,
 * name, description and the soul amount of that next level. Awake relabels the buttons with
 * localized strings before any SetUp.
 */
using UnityEngine;

/// <summary>
/// スキルランクアップダイアログ処理
/// </summary>
public class Dialog_UnlockSkill : UI_Dialog
{
	/// <summary>スキルアイコン</summary>
	public UI_Resource	Icon;
	/// <summary>スキル名</summary>
	public SpriteText	Name;
	/// <summary>スキル説明</summary>
	public SpriteText	Description;
	/// <summary>魂数</summary>
	public SpriteText	Soul;

	/// <summary>生成するスキルランク</summary>
	private Skill	mSkill;

	/// <summary>適用するスキル開放情報を取得</summary>
	public Skill	GetSkill()
	{
		return mSkill;
	}

    /// <summary>適用するスキルを設定してSetUp</summary>
	public bool		SetUp(Skill iSkill)
	{
		// Stored before any check, so GetSkill returns this skill even when SetUp then returns
		// false.
		mSkill = iSkill;
		
		//次のレベルデータ取得
		Skill.Level aNextLevel = mSkill.GetNextLevel();
		if (aNextLevel == null)
		{
			//次のレベルデータがない場合は失敗
			return false;
		}

		//表示情報設定
		string aMessage = GameStrings.GetString("Dialog_SkillUnlock_Message");
		if (!base.SetUp(aMessage, new int[] { 2, 3 }))
		{
			return false;
		}

		Icon.SetResource(mSkill.ID);
		Name.Text = mSkill.Name;
		Description.Text = mSkill.Description;
		// The description is a format string whose {0} receives the next level's Parameter.
		Description.Text = string.Format(mSkill.Description, aNextLevel.Parameter);
		// N0 groups digits and drops decimals, so 12345 shows as 12,345 under an English culture.
		Soul.Text = string.Format("{0:N0}", aNextLevel.Soul);

		return true;
	}

	/// <summary>アワーク時刺激</summary>
	protected override void Awake()
	{
		base.Awake();

		mSkill = null;
		
		//ボタン文字列を変更
		if(Buttons.Length > 0) SetLabel(Buttons[0], "Dialog_Cancel");
		if(Buttons.Length > 1) SetLabel(Buttons[1], "Dialog_OK");
		if(Buttons.Length > 2) SetLabel(Buttons[2], "Dialog_Yes");
		if(Buttons.Length > 3) SetLabel(Buttons[3], "Dialog_No");
	}

	/// <summary>ボタンラベルを文字列IDから読みこみ、SpriteTextにセット</summary>
	private void SetLabel(Transform iButton, string iStringID)
	{
		if (iButton == null) return;

		SpriteText aTarget = iButton.GetComponentInChildren<SpriteText>();
		if(aTarget!=null) aTarget.Text = GameStrings.GetString(iStringID);
	}
}
