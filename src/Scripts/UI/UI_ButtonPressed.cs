/*==========================================================================================

  File:UI_ButtonPressed.cs
  Summary: ボタン押下演出
  Date : 2013/8/24

==========================================================================================*/
using UnityEngine;
using System.Collections;
/*****************************************************************************************
 * ボタン押下演出
 *****************************************************************************************/
public class UI_ButtonPressed : MonoBehaviour
{
	//-------------------------------------------------------------
	/* プライベート変数 */

	GameObject mButton;

	//-------------------------------------------------------------
	/* パブリック関数 */

/*****************************************************************************************
 * 押下演出
 *****************************************************************************************/
public void PressedAnimation()
{
    //---------------------------------------------------------
    /* ボタンの作成 */
    mButton = (GameObject)Instantiate(gameObject) ;
    // The copy clones this whole object, and it is placed under the original with position,
    // rotation and scale reset so it first overlays the original exactly.
    Transform transform = mButton.transform ;

    // Parenting under the original makes the copy follow it while it animates.
    transform.parent = this.transform;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    transform.localScale = Vector3.one;
    
	// UI_Color is added so OnUpdateAlpha can fade the copy.
	mButton.AddComponent<UI_Color>();
    
	//---------------------------------------------------------
    /* スケール */
    Hashtable scaleHash = iTween.Hash();
    // The copy grows to 1.2 times over 1 second. The completion callback goes to this object
    // rather than to the copy, so cleanup runs here.
    scaleHash.Add("scale", Vector3.one * 1.2f);
    scaleHash.Add("time", 1.0f);
    scaleHash.Add("easetype", iTween.EaseType.linear);
    scaleHash.Add("oncomplete", "OnCompleteAnimation");
    scaleHash.Add("oncompletetarget", this.gameObject);
    iTween.ScaleTo(mButton, scaleHash);
    
	//---------------------------------------------------------
    /* アルファ */
    Hashtable valeHash = iTween.Hash();
    // Fades from 1 to 0 over 0.4 seconds after a 0.6-second delay, so it ends together with the
    // 1-second scale. For example, at 0.8 seconds alpha is 0.5.
    valeHash.Add("from", 1.0f);
    valeHash.Add("to", 0.0f);
    valeHash.Add("time", 0.4f);
    valeHash.Add("delay", 0.6f);
    valeHash.Add("easetype", iTween.EaseType.linear);
    // The update callback also targets this object, which forwards each value to the copy's
    // UI_Color.
    valeHash.Add("onupdate", "OnUpdateAlpha");
    valeHash.Add("onupdatetarget", this.gameObject);
    iTween.ValueTo(mButton, valeHash);
}

/*****************************************************************************************
 * 透明度更新関数
 * iAlpha : アルファ
 *****************************************************************************************/
private void OnUpdateAlpha(float iAlpha)
{
    //---------------------------------------------------------
    /* 透明度の設定 */
   	mButton.GetComponent<UI_Color>().SetAlpha(iAlpha);
}

/*****************************************************************************************
 * 終了アニメーション
 *****************************************************************************************/
private void OnCompleteAnimation()
{
    //---------------------------------------------------------
    /* オブジェクトの破棄 */
	Destroy (mButton);
    // Destroying the copy leaves the original button untouched.
    mButton = null;
    // Removes only this component, so each attached instance plays the effect once.
    Destroy(this);
}

}
