/*==========================================================================================

  File:UI_DraggableSkill.cs
  Summary: ドラッグ可能物のスキルリスト
  Date : 2013/8/30

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * ドラッグ可能なスキル
 *****************************************************************************************/
[RequireComponent(typeof(UIButton))]
public class UI_DraggableSkill : UI_DraggableHome
{

	// オブジェクト
	 public UI_Resource		Icon;
	 /// <summary>
	 /// The selection overlay sits one unit along positive z from the skill's origin.
	 /// </summary>
	 private static readonly Vector3	SELECTED_POSITION = new Vector3(0.0f, 0.0f, 1.0f);
     public Vector3  SelectedScale = Vector3.one;
	/// <summary>
	/// The skill is stored as the parameter of the ELEZ_Button on this object. SetUp and GetSkill
	/// both need it, so they must not run before Awake.
	/// </summary>
	ELEZ_Button	mGroup;
		/// <summary>
		/// True exactly while mSelectedUI exists.
		/// </summary>
		bool					mIsSelected;	/// 選択
		Transform				mSelectedUI;	/// 選択中UI

/*****************************************************************************************
 * スキル設定関数
 * iSkill : スキル
 *****************************************************************************************/
public void SetUp(Skill iSkill)
{
	// Only stores the skill. UpdateStatus must run to refresh the icon and the learned state.
	mGroup.SetParameter<Skill>(iSkill);
}
/*****************************************************************************************
 * スキル取得関数
 * return : スキル
 *****************************************************************************************/
public Skill GetSkill()
{
	return mGroup.GetParameter<Skill>();
}
/*****************************************************************************************
 * スキル選択関数
 * iID : スキルID
 *****************************************************************************************/
public void SelectSkill(int iID)
{
	Skill aSkill = GetSkill();
	// Without a skill nothing happens, and the selection state is kept.
	if (aSkill == null) return;

	// Only a matching ID shows the overlay. Calling again with the same ID keeps the single
	// existing overlay, and any other ID removes it.
	if (iID == aSkill.ID)
	{
		// 選択開始
		if (!mIsSelected)
		{
			mSelectedUI = UI_Manager.CreateUI<Transform>(transform, "UI_Skillchoice");
			mSelectedUI.localPosition = SELECTED_POSITION;
			mSelectedUI.localScale = SelectedScale;
		}
		
		//	ステータス
		mIsSelected = true;
	}
	else
	{
		// 選択終了
		if (mIsSelected)
		{
			Destroy(mSelectedUI.gameObject);
			mSelectedUI = null;
		}
		
		//	ステータス
		mIsSelected = false;
	}
}
/*****************************************************************************************
 * UI更新関数
 *****************************************************************************************/
public void UpdateStatus()
{

    // A skill must have been set through SetUp, because aSkill is used without a null check.
    Skill aSkill = mGroup.GetParameter<Skill>() ;

    Icon.SetResource(aSkill.ID) ;

    //---------------------------------------------------------
	/* スキルを習得していない場合、ドラッグ不可 */

    bool aIsLearned = aSkill.GetLevel() > 0 ;
    // Level 0 means not learned, and such skills cannot be dragged.
    SetDraggable(aIsLearned) ;
    //---------------------------------------------------------
	/* スキルを習得していない場合、色合い変更 */

    Color aColor = Color.gray ;
    // Learned skills are tinted gray (0.5). For unlearned ones, Color.gray * 0.5 gives 0.25 for
    // RGB and also halves alpha to 0.5, so alpha is put back to 1.
    if(!aIsLearned){
        aColor = Color.gray * 0.5f;
        aColor.a = 1.0f;
    }
    
	// Tints every UI_Color on this object and its children at any depth.
	UI_Color[] aColors = GetComponentsInChildren<UI_Color>();
    foreach (UI_Color color in aColors) {
        color.SetColor(aColor) ;
    }

}

/*****************************************************************************************
 * ドロップ関数
 * iContainer : コンテナ
 *****************************************************************************************/
public override void OnDropped(UI_DraggableContainer iContainer)
{
base.OnDropped(iContainer);
// After the drop, the button group is set up again in its new place.
mGroup.SetUp();
}


/*****************************************************************************************
 * 起動関数
 *****************************************************************************************/
protected override void Awake()
{
	base.Awake();

	
	// The ELEZ_Button must be on the same object, since every skill access goes through it.
	mGroup = GetComponent<ELEZ_Button>();
	mIsSelected = false;
	mSelectedUI = null;

}
}
