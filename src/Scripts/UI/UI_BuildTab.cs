/*==========================================================================================

  File:UI_BuildTab.cs
  Summary: 開発タブ
  Date : 2013/8/22

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * 開発タブ
 *****************************************************************************************/
public class UI_BuildTab : ELEZ_ButtonGroup
{
	//-------------------------------------------------------------
	//公開変数
public GameObject[] Enabled;
/// <summary>
/// Paired by index with Enabled. UpdateStatus indexes both arrays with the same i, so Disabled
/// needs at least as many entries as Enabled.
/// </summary>
public GameObject[] Disabled;
public Transform SelectedLocator;

	/// <summary>
	/// Selection state. mActive holds the "UI_IconActive" marker while selected and is null
	/// otherwise.
	/// </summary>
	bool	mIsSelected;
	Transform mActive;

/*****************************************************************************************
 * タブ取得関数
 * return : タブ
 *****************************************************************************************/
public Menu_Status.Tab GetTab()
{
// The tab is whatever value was stored as this button group's parameter.
return GetParameter<Menu_Status.Tab>();
}
/*****************************************************************************************
 * 選択設定関数
 * iIs : 設定
 *****************************************************************************************/
public void SetSelected(bool iIs)
{mIsSelected = iIs;
// The display is refreshed on every call, even when the value has not changed.
UpdateStatus();
}

/*****************************************************************************************
 * 状態更新関数
 *****************************************************************************************/
public void UpdateStatus()
{
	    //---------------------------------------------------------
    /* 有効、無効表示 */
    for(int i = 0; i < Enabled.Length ; ++i) {
    // With a single entry that entry is always used. With several, only the entry whose index
    // equals the current Localize.Language value is used, so array order must follow that enum.
    // Non-matching entries get both their objects hidden.
    bool bAnl = Enabled.Length == 1 || i == (int)Localize.GetLanguage();
    // A selected tab shows its Enabled object, an unselected tab shows its Disabled object; never
    // both.
    Enabled[i].SetActiveRecursively(bAnl && mIsSelected);
    Disabled[i].SetActiveRecursively(bAnl && !mIsSelected);
    }

    //---------------------------------------------------------
    /* 選択状態の表示 */
    if (mIsSelected) {
      // The marker is created only once, so repeated calls while selected reuse it.
      if (mActive == null){
        mActive = UI_Manager.CreateUI<Transform>(SelectedLocator, "UI_IconActive") ;
        // One unit along negative z from the locator.
        mActive.localPosition = Vector3.back ;
      }
    }
    else {
      // Deselecting destroys the marker and clears the reference, so a later selection creates a
      // fresh one.
      if(mActive != null){
        GameObject.Destroy(mActive.gameObject) ;
        mActive = null;
      }
    }

}
    //-------------------------------------------------------------
    /* プライベート関数 */

/*****************************************************************************************
 * 初期化関数
 *****************************************************************************************/
protected override void Awake()
{
base.Awake();

// Starts unselected with no marker; nothing is shown until SetSelected or UpdateStatus runs.
mIsSelected = false;
mActive = null;
}
}
