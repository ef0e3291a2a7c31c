/*==========================================================================================

  File:UI_Dialog.cs
  Summary: ダイアログ
  Date : 2013/8/11

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * ダイアログ
 *****************************************************************************************/
public class UI_Dialog : ELEZ_Dialog
{
	//-------------------------------------------------------------
	/* 公開変数 */
public Vector3	EnglishOffset;	//> 日本語以外でのMessage位置補正
/*****************************************************************************************
 * 起動関数
 * iResumeObject : 戻り先
 *****************************************************************************************/
public override void Boot(GameObject iResumeObject)
{
// Starts from the position captured in Awake on every call, so the offset is applied once per Boot
// and never adds up over repeated calls.
Vector3	aPos = mMessagePosition;

//---------------------------------------------------------
/*	Message位置調整 */
if (Localize.GetLanguage() != Localize.Language.JAPANESE){
	// Any language other than Japanese gets the same offset.
	aPos	+= EnglishOffset;
}
// Set before base.Boot, so the dialog appears with the adjusted position.
mMessageTransform.localPosition = aPos;

base.Boot(iResumeObject);
}
//-------------------------------------------------------------
	/* プライベート変数 */
Transform	mMessageTransform;	//> Message移動操作メンバ
/// <summary>
/// Captured once in Awake, after base.Awake, as the baseline for every Boot.
/// </summary>
Vector3		mMessagePosition;	//> ローカル座標系でのMessage座標


/*****************************************************************************************
 * 初期化関数
 *****************************************************************************************/
protected override void Awake()
{
base.Awake();

	//Messageの座標を固定する
	mMessageTransform	= Message.transform;
	// Message comes from the base dialog, so base.Awake runs first.
	mMessagePosition	= mMessageTransform.localPosition;

}

}
