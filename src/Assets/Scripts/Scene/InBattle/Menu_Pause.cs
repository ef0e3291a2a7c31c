/*
 * Pause menu shown during battle. Resume fades it out through Terminate, and Exit asks for
 * confirmation with a yes/no dialog. mIsExitRequest records that the open dialog came from Exit.
 * When that dialog finishes with yes, BattleManager leaves the battle for stage select, and the
 * flag is cleared either way. BringIn clears the flag and fades in over 0.3 seconds, and Start
 * sets alpha to 0 so the menu is invisible before that.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ポーズ画面のメニュー
/// </summary>
public class Menu_Pause : ELEZ_Menu
{
	/// <summary>
	/// 終了要求.
	/// </summary>
	private bool mIsExitRequest = false;
	
	/// <summary>
	/// ボタンが押されたときに呼ばれます
	/// </summary>
	/// <param name="iButton">押されたボタン.</param>
	/// <returns>処理が受け付けられた場合は true を返します.</returns>
	public override bool OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// 入力を受け付けない
		if( SceneManager.IsChangeScene() )
		{
			return false;
		}
		
		if( IsEnable() == false )
		{
			return false;
		}
		
		// ゲームに戻る場合
		if( iButton.name == "Resume" )
		{
			Terminate();
			return true;
		}
		// 終了の場合
		else if( iButton.name == "Exit" )
		{
			UI_Manager.BootCommonDialogYesNo( gameObject, GameStrings.GetString( "Pause_ExitQuestion" ) );
			// Set so that OnDialogFinish acts only on the dialog opened here.
			mIsExitRequest = true;
			return true;
		}
		
		// サブクラスで処理が受け付けられない場合は、基底クラスのOnButtonPressedを呼ぶ
		return base.OnButtonPressed( iButton );
	}
	
	/// <summary>
	/// 終了要求を出す.
	/// </summary>
	public override void Terminate()
	{
		base.Terminate();
		
		// フェードアウトする
		Hashtable args = iTween.Hash();
		args.Add( "from", 1.0f );
		args.Add( "to", 0.0f );
		args.Add( "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		args.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, args );
	}
	
	/// <summary>
	/// この画面を開きます
	/// </summary>
	/// <param name="iResumeObject">スタックの後ろにあるオブジェクト.</param>
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
		
		// 終了要求をリセットする
		mIsExitRequest = false;
		
		// フェードインする
		Hashtable args = iTween.Hash();
		args.Add( "from", 0.0f );
		args.Add( "to", 1.0f );
		args.Add( "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		args.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, args );
	}
	
	/// <summary>
	/// This メソッド.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		OnUpdateAlpha( 0.0f );
	}
	
	/// <summary>
	/// ダイアログを終了したときに実行されます.
	/// </summary>
	/// <param name="iDialog">終了したダイアログ.</param>
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		// 終了の場合
		if( mIsExitRequest )
		{
			if( iDialog.GetResult() == UI_Manager.DIALOG_YES )
			{
				// バトル終了要求
				BattleManager.Exit( Game.Scene.STAGE_SELECT );
			}
			// Cleared on yes and no alike, so a later dialog is not taken for an exit request.
			mIsExitRequest = false;
		}
	}
	
	/// <summary>
	/// アルファ値を更新する.
	/// </summary>
	/// <param name="iAlpha">設定するアルファ値.[0.0f ~ 1.0f]</param>
	private void OnUpdateAlpha( float iAlpha )
	{
		UI_Color uiColor = GetComponent<UI_Color>();
		uiColor.SetAlpha( iAlpha );
	}
}
