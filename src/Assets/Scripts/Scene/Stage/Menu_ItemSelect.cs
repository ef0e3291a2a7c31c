/*
 * Item selection before a battle. The player toggles potions, and UpdateStatus totals the souls
 * needed for selected potions that are not in stock. Battle starts the battle at once or, when
 * souls are needed, checks the balance and asks for confirmation. SetToBattle hands the selected
 * potions to BattleManager and pays for each one from stock or from souls. It runs either on the
 * direct path or after a yes on the purchase dialog, which mPurchaseRequest ties to this menu.
 * mStageSelectMenu must be set through SetStageSelectMenu before Back is used.
 */
using UnityEngine;

/// <summary>
/// アイテム選択画面のメニュー.
/// </summary>
public class Menu_ItemSelect : ELEZ_Menu
{
	/// <summary>
	/// アイテム数説明ラベル.
	/// </summary>
	public SpriteText Message = null;
	/// <summary>
	/// ソウル消費数用ラベル.
	/// </summary>
	public SpriteText NecessarySoul = null;
	/// <summary>
	/// ポーションアイコン.
	/// </summary>
	public UI_Porsion[] PorsionUIs = null;
	/// <summary>
	/// 出撃用ボタン.
	/// </summary>
	public GameObject BattleStart = null;

	/// <summary>
	/// ステージ選択メニュー.
	/// </summary>
	private Menu_StageSelect mStageSelectMenu = null;

	/// <summary>
	/// 消費ソウル数.
	/// </summary>
	private int mNecessarySoul = 0;
	/// <summary>
	/// 購入の要求.
	/// </summary>
	private bool mPurchaseRequest = false;

	/// <summary>
	/// バトル開始ボタンの有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効.</param>
	public void SetBattleStart( bool iIs )
	{
		TutorialManager.SetButtons( BattleStart, iIs );
	}

	/// <summary>
	/// ポーションの有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効.</param>
	public void SetPorsion( bool iIs )
	{
		foreach( var porsion in PorsionUIs )
		{
			TutorialManager.SetButtons( porsion, iIs );
		}
	}

	/// <summary>
	/// ポーションを取得する
	/// </summary>
	/// <param name="iID">ポーションID</param>
	/// <returns>ポーション</returns>
	public UI_Porsion GetPorsion( int iID )
	{
		foreach( var porsion in PorsionUIs )
		{
			// Returns the first UI whose potion ID matches, or null when none does.
			if( porsion.GetPorsion().ID == iID )
			{
				return porsion;
			}
		}
		return null;
	}

	/// <summary>
	/// ステージ選択メニューを設定します.
	/// </summary>
	/// <param name="iMenu">設定するメニュー.</param>
	public void SetStageSelectMenu( Menu_StageSelect iMenu )
	{
		mStageSelectMenu = iMenu;
	}

	/// <summary>
	/// ボタンが押されたときに呼ばれます
	/// </summary>
	/// <param name="iButton">押されたボタン.</param>
	/// <returns>処理が受け付けられた場合は true を返します.</returns>
	public override bool OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// フェード中なら入力を受け付けない
		if( SceneManager.IsChangeScene() )
		{
			return false;
		}

		if( IsEnable() == false )
		{
			return false;
		}
		
		if( iButton is UI_Soul )
		{
			UI_Manager.BootMenu( gameObject, "Menu_Store" );
			return true;
		}

		// バトル開始ボタン
		if( iButton.name == "Battle" )
		{
			// 消費ソウルがあるならソウル購入確認
			if( mNecessarySoul > 0 )
			{
				// ソウルが足りない場合は確認ダイアログを出さない
				if( mNecessarySoul > Player.GetMyself().GetSoul() )
				{
					// With too few souls only an OK notice appears and mPurchaseRequest stays
					// false, so no purchase follows that dialog.
					string message = GameStrings.GetString( "ItemSelect_SoulShortage" ); 
					UI_Manager.BootCommonDialogOK( gameObject, message );
				}
				else
				{
					// 確認ダイアログ
					string message = GameStrings.GetString( "ItemSelect_PurchaseQuestion",
															mNecessarySoul );
					UI_Manager.BootCommonDialogYesNo( gameObject, message );
	
					// 購入の要求
					mPurchaseRequest = true;
				}
			}
			else
			{
				// バトルへ
				SetToBattle();
				// When no souls are needed, potions are taken from stock and the battle scene is
				// requested at once.
				SoundManager.Play( SE.ID021 );
				SceneManager.RequestScene( Game.Scene.BATTLE );

				TutorialManager.Feedback();
			}
			return true;
		}

		UI_Porsion porsion = iButton as UI_Porsion;
		if( porsion != null )
		{
			// Toggling a selection changes the soul total, so UpdateStatus recalculates it.
			porsion.SetSelected( !porsion.IsSelected() );
			UpdateStatus();
			SoundManager.Play( SE.ID019 );
			return true;
		}
		
		// サブクラスで処理が受け付けられない場合は、基底クラスのOnButtonPressedを呼ぶ
		return base.OnButtonPressed( iButton );
	}
	
	/// <summary>
	/// 戻る処理.
	/// </summary>
	protected override void OnBack()
	{
		// ステージ選択メニューに戻る
		if( mStageSelectMenu.ToLevelSelect() )
		{
			// This menu closes only when the stage select menu accepts the switch back to level
			// select.
			Terminate();
		}
	}
	
	/// <summary>
	/// ステータス情報を更新します.
	/// </summary>
	public void UpdateStatus()
	{
		mNecessarySoul = 0;
		foreach( var ui in PorsionUIs )
		{
			ui.UpdateStatus();

			Porsion porsion = ui.GetPorsion();
			// Only selected potions with zero in stock cost souls. For example, with two selected,
			// one owned and one unowned priced 300, the total is 300.
			if( ui.IsSelected() && porsion.GetPossessCount() == 0 )
			{
				mNecessarySoul += porsion.Price;
			}
		}
		// N0 formats with group separators and no decimals, for example 1500 as 1,500 under an
		// English culture. Red marks a total above the player's current souls.
		NecessarySoul.Text = string.Format( "{0:N0}", mNecessarySoul );
		NecessarySoul.SetColor( mNecessarySoul <= Player.GetMyself().GetSoul() ?
								Color.white : Color.red );
	}
	
	// MonoBehaviour Functions

	/// <summary>
	/// 初期化を行います.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// 親画面
		mStageSelectMenu = null;

		// 消費ソウル
		mNecessarySoul = 0;

		// 購入要求
		mPurchaseRequest = false;
	}

	/// <summary>
	/// この画面を開きます
	/// </summary>
	/// <param name="iResumeObject">スタックの後ろにあるオブジェクト.</param>
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		mNecessarySoul = 0;
		mPurchaseRequest = false;

		Message.Text = GameStrings.GetString( "ItemSelect_Message" );

		// ポーションを設定
		var porsions = Porsions.GetPorsions();
		for( int i = 0; i < PorsionUIs.Length; ++i )
		{
			// Slots beyond the available potions get null, and every slot starts unselected.
			PorsionUIs[i].SetUp( i < porsions.Length ? porsions[i] : null );
			PorsionUIs[i].SetSelected( false );
		}

		UpdateStatus();
	}

	/// <summary>
	/// ダイアログを終了したときに実行されます.
	/// </summary>
	/// <param name="iDialog">終了したダイアログ.</param>
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		if( mPurchaseRequest )
		{
			if( iDialog.GetResult() == UI_Manager.DIALOG_YES )
			{
				// バトルへ
				SetToBattle();
				SceneManager.RequestScene( Game.Scene.BATTLE );
			}

			// Cleared on any result, so later dialogs are ignored.
			mPurchaseRequest = false;
		}
	}
	
	/// <summary>
	/// BattleManager にデータを設定します.
	/// </summary>
	private void SetToBattle()
	{
		// プレイヤー
		Player player = Player.GetMyself();

		// ポーション
		BattleManager.ClearPorsions();
		foreach( var ui in PorsionUIs )
		{
			// 選択されている場合バトルのポーションに追加する
			if( ui.IsSelected() )
			{
				Porsion porsion = ui.GetPorsion();
				BattleManager.AddPorsion( porsion );

				// Owned stock is used first, and only an unowned potion costs its Price, which
				// matches how UpdateStatus totals the cost.
				if( porsion.GetPossessCount() > 0 )
				{
					porsion.AddPossessCount( -1 );
				}
				else
				{
					player.AddSoul( -porsion.Price );
				}
			}
		}
	}
}
