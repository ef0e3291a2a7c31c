/*==========================================================================================

  File:UI_Damage.cs
  Summary: ダメージの表示
  Date : 2013/9/12

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * ダメージ表示
 *****************************************************************************************/
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(UI_String))]
public class UI_Damage : MonoBehaviour
{	//-------------------------------------------------------------
    /* プライベート変数 */
    Animation mAnimation;
	/// <summary>
	/// Keeps Update from destroying the object before SetUp has started an animation, since
	/// isPlaying is false until then.
	/// </summary>
	bool mIsSetUp;

/*****************************************************************************************
 * 起動関数
 *****************************************************************************************/
public void SetUp(int iDamage, bool iIsCritical)
{
    // The RequireComponent attribute ensures UI_String is present.
    UI_String uiStr = GetComponent<UI_String>() ;
    uiStr.IsAutoPosition = false;
    // Critical hits use red digits, normal hits use blue ones.
    uiStr.ResourcePath = (iIsCritical) ? "Numbers_Red" : "Numbers_Blue" ;
    uiStr.SetString(iDamage.ToString()) ;

    // These clip names must exist on the Animation component.
    mAnimation.Play((iIsCritical) ? "UI_Damage_Critical" : "UI_Damage_Normal") ;

	mIsSetUp = true;

}
/*****************************************************************************************
 * 起動関数
 *****************************************************************************************/
void Awake()
{
	// Caches the legacy animation shortcut, which RequireComponent guarantees is present.
	mAnimation = animation;
	mIsSetUp = false;

}
/*****************************************************************************************
 * 更新関数
 *****************************************************************************************/
void Update()
{
	// Before SetUp the object stays alive indefinitely.
	if(mIsSetUp == false)
      return;
	//---------------------------------------------------------
	/* アクションが終了にしたら破棄 */
	if (!mAnimation.isPlaying)
		Destroy(gameObject);
}
}
