using UnityEngine;

/// <summary>
/// スキルツリー. 配下の AZ_Skill をまとめるボタングループで、押された AZ_Skill を呼び出し元として通知する.
/// スキルの開放・選択・表示は、枝の根のスキルから次のスキルへたどって行う.
/// </summary>
public class AZ_SkillTree : ELEZ_ButtonGroup
{
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// 枝の根のスキル. 前のスキルなしで開放できる.
	/// </summary>
	public AZ_Skill[] StartSkills;

	/// <summary>
	/// ツリー全体の範囲. スクロールできる範囲になる.
	/// </summary>
	public UI_Area Area;
}
