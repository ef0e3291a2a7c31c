using UnityEngine;

/// <summary>
/// スキルツリーの節となるスキルのボタン.
/// 次のスキル(このスキルを前提とするスキル)を持ち、ID を指定する操作は配下の節すべてに対して行う.
/// 枝の根か、前のスキルを習得済み(レベル 1 以上)で、次のレベルがあれば開放できる.
/// </summary>
public class AZ_Skill : ELEZ_Button
{
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// 未習得で開放できるスキルのアイコンの色.
	/// </summary>
	private static readonly Color UNLOCKABLE_COLOR = Color.gray;

	/// <summary>
	/// 開放できないスキルのアイコンの色.
	/// </summary>
	private static readonly Color LOCKED_COLOR = new Color(0.25f, 0.25f, 0.25f);

	/// <summary>
	/// スキルの ID.
	/// </summary>
	public int ID;

	/// <summary>
	/// 次のスキル. このスキルを習得すると開放できる.
	/// </summary>
	public AZ_Skill[] NextSkills;

	/// <summary>
	/// スキルのアイコン. 状態に合わせて色を変える.
	/// </summary>
	public UI_Resource Icon;

	/// <summary>
	/// レベル(現在/最大).
	/// </summary>
	public SpriteText Level;

	/// <summary>
	/// 選択中に表示する.
	/// </summary>
	public GameObject Selected;

	/// <summary>
	/// 前のスキル. 枝の根なら null.
	/// </summary>
	private AZ_Skill mPrevious = null;

	private bool mIsSelected = false;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 配下にある ID のスキルの節を取得する. なければ null.
	/// </summary>
	public Transform GetTransform(int iSkillID)
	{
		AZ_Skill aSkill = Find(iSkillID);
		return aSkill != null ? aSkill.transform : null;
	}

	/// <summary>
	/// 配下にある ID のスキルを開放できるか.
	/// </summary>
	public bool IsUnlockable(int iSkillID)
	{
		AZ_Skill aSkill = Find(iSkillID);
		return aSkill != null && aSkill.IsUnlockable();
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// ID のスキルを開放した. そのスキルと、開放できるようになる次のスキルの表示を更新する.
	/// </summary>
	public void UnlockSkill(int iSkillID)
	{
		AZ_Skill aSkill = Find(iSkillID);
		if(aSkill != null)
		{
			aSkill.UpdateStatus();
		}
	}

	/// <summary>
	/// 配下の ID のスキルを選択中にして、他のスキルの選択を外す.
	/// </summary>
	public void SelectSkill(int iSkillID)
	{
		mIsSelected = (ID == iSkillID);
		Selected.SetActiveRecursively(mIsSelected);

		foreach(AZ_Skill aNext in NextSkills)
		{
			aNext.SelectSkill(iSkillID);
		}
	}

	/// <summary>
	/// 配下のスキルの表示(アイコン、習得済み・開放可能・開放不可の色、レベル、選択)を更新する.
	/// </summary>
	public void UpdateStatus()
	{
		Skill aSkill = Skills.GetSkill(ID);

		Icon.SetResource(ID);
		Icon.SetRGB(IsLearned() ? Color.white : IsUnlockable() ? UNLOCKABLE_COLOR : LOCKED_COLOR);
		Level.Text = string.Format("{0}/{1}", aSkill.GetLevel(), aSkill.Levels.Length);
		Selected.SetActiveRecursively(mIsSelected);

		foreach(AZ_Skill aNext in NextSkills)
		{
			aNext.UpdateStatus();
		}
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// 自身から次のスキルへたどって、ID のスキルを探す.
	/// </summary>
	private AZ_Skill Find(int iSkillID)
	{
		if(ID == iSkillID) { return this; }

		foreach(AZ_Skill aNext in NextSkills)
		{
			AZ_Skill aSkill = aNext.Find(iSkillID);
			if(aSkill != null) { return aSkill; }
		}
		return null;
	}

	private bool IsLearned()
	{
		return Skills.GetSkill(ID).GetLevel() > 0;
	}

	private bool IsUnlockable()
	{
		return (mPrevious == null || mPrevious.IsLearned()) && Skills.GetSkill(ID).GetNextLevel() != null;
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	/// <summary>
	/// 次のスキルに前のスキルとして自身を教える.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		foreach(AZ_Skill aNext in NextSkills)
		{
			aNext.mPrevious = this;
		}
	}
}
