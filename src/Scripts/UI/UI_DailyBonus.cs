/*==========================================================================================

  File:UI_DailyBonus.cs
  Summary: デイリーボーナス
  Date : 2013/7/4

==========================================================================================*/
using UnityEngine;
using System.Collections;
/*****************************************************************************************
 * デイリーボーナス
 *****************************************************************************************/
public class UI_DailyBonus : ELEZ_ButtonGroup {

    //-------------------------------------------------------------
    /* 公開変数 */

public UI_Resource Day ;
/// <summary>
/// Background shows the art for TreasureBoxID. Its ELEZ_Button children are given the disabled
/// colour whenever this is not the current bonus.
/// </summary>
public UI_Resource Background ;
public UI_TreasureBox TreasureBox ;
/// <summary>
/// Highlight shown only on the currently payable bonus.
/// </summary>
public GameObject Selected ;

    //-------------------------------------------------------------
    /* パブリック関数 */

/*****************************************************************************************
 * デイリーボーナス取得関数
 * return : デイリーボーナス
 *****************************************************************************************/
public DailyBonus GetDailyBonus() {return GetParameter<DailyBonus>() ; }
/*****************************************************************************************
 * デイリーボーナス設定関数
 * iBonus : デイリーボーナス
 *****************************************************************************************/
public void SetDailyBonus(DailyBonus iBonus)
{
	//---------------------------------------------------------
    /* フォーマット指定 */
     SetParameter<DailyBonus>(iBonus);
     SetUp() ;
	 Day.SetResource(iBonus.ID) ;
	 Background.SetResource(iBonus.TreasureBoxID) ;

	//---------------------------------------------------------
    /* 達成状況で表示を区別 */
     int nNow = DailyBonuses.GetPayableBonusIndex() + 1 ;
     // nNow is one-based (payable index + 1) and is compared with bonus IDs, so IDs are expected
     // to count from 1 in order. For example, with payable index 2, nNow is 3: ID 3 shows its real
     // product icon and the highlight. IDs 1 and 2 show the skull and are opened. IDs 4 and up
     // show the skull and stay closed.
     if (iBonus.ID == nNow) {
	 //>  現在のボーナスにに表示は上書きさせる 
     TreasureBox.Treasure.Type = UI_ResourceType.PRODUCT_ICON;
	 // Only the current bonus reveals its treasure, as a product icon looked up by TreasureID.
	 TreasureBox.Treasure.SetResource(iBonus.TreasureID) ;
     Selected.SetActiveRecursively(true) ;
    } else {
	 //>  未達成は伏字表示に変更
     TreasureBox.Treasure.Type = UI_ResourceType.DAILY_SKULL;
	 TreasureBox.Treasure.SetResource(iBonus.TreasureBoxID) ;
     Selected.SetActiveRecursively(false) ;
     // Every ELEZ_Button under Background, at any depth, gets the disabled colour.
     ELEZ_Button[] aColors = Background.GetComponentsInChildren<ELEZ_Button>() ;
     foreach (ELEZ_Button aButton in aColors) {
          aButton.IsDisableColor = true;///>　ボタンの色を無効にする 
     }
    }
    // Runs after Type and resource are chosen, so the box is set up with the final icon.
    TreasureBox.SetUp() ;

	//---------------------------------------------------------
    /* 達成状況で開封状態を切り替える */
    if (iBonus.ID < nNow) {
	 //>  現在のボーナスよりも前なら開封済みにする 
        TreasureBox.Open(true) ;
    }
}
/*****************************************************************************************
 * ボックス開封関数
 * return : 帰りを待つ方法
 *****************************************************************************************/
public YieldInstruction Open() {
	// Returns null when no bonus has been set, so a caller should check the result before yielding
	// on it.
	if (GetDailyBonus() == null){return null;}
    // Removes any earlier effect object before a new opening starts.
    GameObject.Destroy(mActive) ;
    mActive = null ;
    // The returned coroutine lets a caller wait until the box has opened and the effect's
    // particles have finished.
    return StartCoroutine(OpenTreasureBox()) ;
	
}
    //-------------------------------------------------------------
    /* プライベート変数 */

GameObject mActive ;		//> ボーナス演出

    //-------------------------------------------------------------
    /* プライベート関数 */

/*****************************************************************************************
 * ボーナス表示調整関数
 *****************************************************************************************/
private IEnumerator OpenTreasureBox() {
        //>>
        //> 演出の作成
        Transform aOpenBonus = UI_Manager.CreateUI<Transform>(transform, "UI_OpenBonus") ;

        //>>
        //> ボーナス獲得
        yield return TreasureBox.OpenAndWait() ;

        //>>
        //> 演出の終了を監視
        for(;;)
        {
            //......................
            //　終了判定
            bool aIsFinish = true ;
            // Polled each frame. The effect is treated as finished only when no particle system is
            // still playing and none has live particles, so trailing particles can die out. An
            // effect with no particle systems finishes at once.
            ParticleSystem[] aParticles = aOpenBonus.GetComponentsInChildren<ParticleSystem>() ;
            foreach (ParticleSystem aParticle in aParticles) {
                if ( aParticle.isPlaying ||	//>  演出中
                    aParticle.particleCount > 0 )	//> 数が残っている
                {
                    aIsFinish = false; break ;
                }
            }
            if(aIsFinish){break ;}
            // Waits one frame between checks.
            yield return null ;
        }
        // Only the effect object is destroyed. The treasure box keeps its opened state.
        Destroy(aOpenBonus.gameObject) ;
}

/*****************************************************************************************
 * 初期化関数
 *****************************************************************************************/
protected override void Awake()
{
     base.Awake() ;
     mActive = null ;
}
}
