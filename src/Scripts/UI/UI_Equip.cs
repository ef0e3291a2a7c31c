/*==========================================================================================

  File:UI_Equip.cs
  Summary: 装備画面装備品リスト要素
  Date : 2013/8/30

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * 装備リスト要素
 *****************************************************************************************/
public class UI_Equip : ELEZ_ButtonGroup
{
	public SpriteText	Name;			//>	設計図名
	public UI_Resource	Icon;			//>	アイコン
	public SpriteText	Description;	//>	説明文
	public UI_EquipParameter Parameter;	//>	パラメーター増減文
	public SpriteText	Soul;			//>	必要ソウル

	public GameObject	Create;			//>	作成
	public GameObject	Equip;			//>	装備
	public GameObject	Equipped;		//>	装備中

	public Transform NewLocator;		//>	New配置場所
	/// <summary>
	/// Slot i shows the requirement for material ID i + 1.
	/// </summary>
	public SpriteText[] Materials;		//>	素材要求数配置オブジェクト

    //-------------------------------------------------------------
    /* プライベート */

	BuildItem mBuildItem;		//>	設計図
	/// <summary>
	/// True while a "UI_New" marker exists under NewLocator.
	/// </summary>
	bool	  mIsNew;			//>	新装備発生判定
	/// <summary>
	/// IsCreateProcess reports true while this effect exists. Once the effect object is destroyed,
	/// Unity's null comparison makes it false.
	/// </summary>
	Transform mCreateEffect;	//> 作成演出

/*****************************************************************************************
 * 設計図設定
 * iBuildItem	: 設計図
 *****************************************************************************************/
public void SetUp(BuildItem iBuildItem)
{
    // Only stores the item. Call UpdateStatus to refresh the display.
    base.SetUp();
    mBuildItem = iBuildItem;
}
/*****************************************************************************************
 * 設計図取得
 * return	: 設計図
 *****************************************************************************************/
public BuildItem	GetItem()
{
    return mBuildItem ;
}
/*****************************************************************************************
 * 作成演出
 *****************************************************************************************/
private void CreateEffect() {
        // The effect is placed under the icon, one unit along negative z.
        mCreateEffect = UI_Manager.CreateUI<Transform>(Icon.transform, "UI_PushEff") ;
        mCreateEffect.localPosition = Vector3.back;
}

/*****************************************************************************************
 * ソウルから作成
 * return	: 作成成立判定
 *****************************************************************************************/
public bool CreateFromSoul()
{
	// The effect plays only when creation succeeds. mBuildItem must be set before this is called.
	if (!mBuildItem.CreateSoul()){return false ;}
    CreateEffect() ;
	return true ;
}

/*****************************************************************************************
 * 素材から作成
 * return	: 作成成立判定
 *****************************************************************************************/
public bool CreateFromMaterial()
{
	// Same as CreateFromSoul, but creation is paid with materials.
	if (!mBuildItem.CreateMaterial()){return false ;}
    CreateEffect() ;
	return true ;
}
/*****************************************************************************************
 * 作成演出中判定
 * return	: 演出中判定
 *****************************************************************************************/
public bool IsCreateProcess() {
        return mCreateEffect != null ;
}
/*****************************************************************************************
 * UI更新
 *****************************************************************************************/
public void UpdateStatus()
{
	
	//---------------------------------------------------------
	/* 設計図がなければ空白 */
    if (mBuildItem == null) {
        // With no item, the texts, icon, parameter and material counts are blanked. Create, Equip,
        // Equipped and the New marker keep whatever state they had.
        Name.Text = string.Empty ;
        Description.Text = string.Empty ;
        Soul.Text = "---,---,---" ;
        Icon.ResetResource() ;
        Parameter.gameObject.SetActiveRecursively(false);

        foreach(SpriteText aMate in Materials){
            aMate.Text = string.Empty ;
        }

        return ;
    }


	//---------------------------------------------------------
	/* 通常色 */
    Color aNormal = Color.gray ;
    //>　ソウル不足色
    Color aBC = Color.gray * 0.5f;
	//>　エラー色
    Color aEr  = Color.red * 0.5f;
    //>
    aBC.a = 1.0f ;
    // Halving a colour also halves its alpha, so alpha is put back to 1. For example, red * 0.5
    // becomes (0.5, 0, 0, 1).
    aEr.a = 1.0f ;
    //>>
    //> 各種情報取得

    bool aIsPossessed = mBuildItem.GetPossessCount() > 0 ;
    bool aIsEquipped = mBuildItem.IsEquipped() ;

    Name.Text = mBuildItem.GetName();
	Description.Text = mBuildItem.GetDescription();

	Icon.Type = mBuildItem.GetSmallIconType();
	Icon.SetResource(mBuildItem.GetID());

    //>>
    //> 素材要求を更新
    BuildMaterial[] aMateris = mBuildItem.GetMaterials() ;

    // Each slot searches the item's materials for ID index + 1. For example, slot 0 shows material
    // ID 1, and a slot with no match shows "---".
    for(int aIndex = 0 ;aIndex < Materials.Length ;++aIndex){
        //>>
        //> 今回の設計図の要求のみ取り出す 
        BuildMaterial aTarget = null ;
        foreach(BuildMaterial aMaterial in aMateris){
            if( aMaterial.ID == aIndex + 1 ){
                aTarget = aMaterial ;
                break ;
            }
        }
    //......................
    //　要求数の代入

        if( !aIsPossessed && aTarget != null ){
            // Counts appear only for items not yet owned. The count turns red when the owned
            // amount is below the requirement; for example, needing 3 while owning 2 shows red.
            Materials[aIndex].Text = aTarget.Count.ToString();
            // Every required material ID must resolve to an item here, since the result is used
            // without a check.
            Item aItemMember = Items.GetItem(aTarget.ID) ;
            Materials[aIndex].SetColor(aItemMember.GetPossessCount() >= aTarget.Count ? aNormal : aEr) ;
        } else {
            Materials[aIndex].Text = "---" ;
            Materials[aIndex].SetColor(aNormal);
        }
    }

    // Shown again here because the empty-item branch hides it.
    Parameter.gameObject.SetActiveRecursively(true);

    Parameter.Format = mBuildItem.GetSpecFormat();
    // The parameter line is filled from the item's spec and value, using the item's own format
    // string.
    Parameter.SetParameter(mBuildItem.GetSpec(), mBuildItem.GetParameter());
	Parameter.UpdateStatus();

	//>>
	//> ステータス確認
    if (aIsPossessed) {
		
        // Owned items show no price and no create button. They show Equip or Equipped depending on
        // equip state.
        Soul.Text = "---,---,---" ;
      	Soul.SetColor(aNormal) ;
		
        Create.SetActiveRecursively(false) ;
		Equip.SetActiveRecursively(!aIsEquipped);
		Equipped.SetActiveRecursively(aIsEquipped);
    }
    else {
		int aPrice = mBuildItem.GetPrice();
        // N0 adds digit grouping with no decimals. For example, 12345 becomes "12,345" under an
        // English culture.
        Soul.Text = string.Format("{0:N0}", aPrice) ;
        // A price equal to the player's soul still counts as affordable; only a larger price turns
        // red.
        Soul.SetColor((aPrice <= Player.GetMyself().GetSoul()) ? aNormal : aEr) ;
		
        Create.SetActiveRecursively(true) ;
		Equip.SetActiveRecursively(false) ;
		Equipped.SetActiveRecursively(false) ;
    }
    //---------------------------------------------------------
    /* Newの表示 */
    if(mBuildItem.IsCreatable() && (mBuildItem.IsEnoughSoul() || mBuildItem.IsEnoughMateirals()) ){
            // The marker is created once, when the item is creatable and either the soul or the
            // materials are enough.
            if(!mIsNew){
                UI_Manager.CreateUI<Transform>(NewLocator, "UI_New") ;
                mIsNew = true ;
            }
    } else {
            if(mIsNew){
                // Every child of NewLocator is destroyed, not only the marker made above.
                foreach(Transform aNewChild in NewLocator ){
                    GameObject.Destroy(aNewChild.gameObject);
                }
                mIsNew = false ;
            }
    }

}

/*****************************************************************************************
 * 初期化関数
 *****************************************************************************************/
protected override void  Awake()
{
	base.Awake();
	// Until SetUp runs, UpdateStatus takes the empty-item branch.
	mBuildItem = null;
	mIsNew = false;
	mCreateEffect = null;
}
}
