using UnityEngine;

/// <summary>
/// レベル選択画面のメニュー
/// </summary>
public class Menu_LevelSelect : ELEZ_Menu
{
	/// <summary>
	/// レベルリスト.
	/// </summary>
	public UI_PagingList LevelList = null;
	/// <summary>
	/// ブロンズランク.
	/// </summary>
	public SpriteText Bronze = null;
	/// <summary>
	/// シルバーランク.
	/// </summary>
	public SpriteText Silver = null;
	/// <summary>
	/// ゴールドランク.
	/// </summary>
	public SpriteText Gold = null;
	/// <summary>
	/// 現在のレベルを示す文字列.
	/// </summary>
	public UI_String CurrentLevel = null;
	/// <summary>
	/// 選択カーソル.
	/// </summary>
	public Transform SelectCursor = null;

	/// <summary>
	/// ステージ選択メニュー.
	/// </summary>
	private Menu_StageSelect mStageSelectMenu = null;
	/// <summary>
	/// ステージ.
	/// </summary>
	private Stage mStage = null;

	/// <summary>
	/// 選択されているレベル.
	/// </summary>
	private Stage.Level mSelectedLevel = null;
	/// <summary>
	/// サブメニュー.
	/// </summary>
	private Menu_ItemSelect mSubMenu = null;

	/// <summary>
	/// レベルリストの有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効.</param>
	public void SetLevel( bool iIs )
	{
		TutorialManager.SetButtons( LevelList, iIs );
	}

	/// <summary>
	/// 選択されているレベルを取得する.
	/// </summary>
	/// <returns>選択されているレベル</returns>
	public Stage.Level GetSelectedLevel()
	{
		return mSelectedLevel;
	}

	/// <summary>
	/// 選択されているレベルを設定する.
	/// </summary>
	/// <param name="iLevel">カーソルを合わせるレベル</param>
	public void SetSelectedLevel( Stage.Level iLevel )
	{
		// If the level is not in this stage, the page stays as it was.
		for( int i = 0; i < mStage.Levels.Length; ++i )
		{
			if( mStage.Levels[i] == iLevel )
			{
				LevelList.SetCurrentPage( i );
				break;
			}
		}
	}

	/// <summary>
	/// スクロールの有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効</param>
	public void SetScroll( bool iIs )
	{
		LevelList.SetEnabled( iIs );
	}
	
	/// <summary>
	/// メニューを設定します.
	/// </summary>
	/// <param name="iMenu">設定するメニュー.</param>
	public void SetStageSelectMenu( Menu_StageSelect iMenu )
	{
		mStageSelectMenu = iMenu;
	}

	/// <summary>
	/// ステージの設定する.
	/// </summary>
	/// <param name="iStage">設定するステージ.</param>
	public void SetStage( Stage iStage )
	{
		mStage = iStage;

		// 含まれているレベルだけリストに追加
		LevelList.ClearItems( true );
		foreach( var level in mStage.Levels )
		{
			var ui = UI_Manager.CreateUI<UI_StageLevel>( "UI_StageLevel" );
			LevelList.AddItem( ui.GetComponent<UI_ScrollListItem>() );
			ui.SetUp( level );
			ui.SetParameter( level );
		}
	}
	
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

		// サブメニューの処理
		if( mSubMenu != null )
		{
			// While a submenu is set, all input goes to it and nothing below runs.
			return mSubMenu.OnButtonPressed( iButton );
		}

		if( iButton is UI_Soul )
		{
			UI_Manager.BootMenu( gameObject, "Menu_Store" );
			return true;
		}

		if( iButton.IsParameter<Stage.Level>() )
		{
			Stage.Level level = iButton.GetParameter<Stage.Level>();
			if( level.IsUnlocked() )
			{
				// A first tap on an unlocked level moves the cursor; tapping the selected level
				// again goes on to item select. Taps on locked levels are consumed with no action.
				if( level == mSelectedLevel )
				{
					// アイテム選択画面へ
					if( mStageSelectMenu.ToItemSelect() )
					{
						// The current stage and level are recorded only when item select accepts
						// the switch.
						Stages.SetCurrentStage( mStage );
						mStage.SetCurrentLevel( level );

						TutorialManager.Feedback();
						Terminate();
					}
				}
				else
				{
					SetSelectedLevel( level );
				}
			}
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
		// カーソルを消す
		SelectLevel( -1 );

		base.Terminate();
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
		
		// 選択されているレベル
		mSelectedLevel = null;
		
		// サブメニュー
		mSubMenu = null;
	}
	
	/// <summary>
	/// この画面を開きます
	/// </summary>
	/// <param name="iResumeObject">スタックの後ろにあるオブジェクト.</param>
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		// 選択カーソルを最後に選択したレベルにつける
		SetSelectedLevel( mStage.GetCurrentLevel() );

		UpdateStatus();
	}

	/// <summary>
	/// Update メソッド.
	/// </summary>
	private void Update()
	{
		// サブメニュー表示時
		if( mSubMenu != null )
		{
			// サブメニュー終了
			if( mSubMenu.IsBoot() == false )
			{
				// When the submenu has closed, list scrolling and arrows are turned back on.
				mSubMenu = null;
				LevelList.SetEnabled( true );
				LevelList.SetRenderArrows( true );
			}
			return;
		}

		// リストの選択が移動したなら
		if( SelectLevel( LevelList.GetCurrentPage() ) )
		{
			// 表示を更新する
			UpdateStatus();
		}
	}

	/// <summary>
	/// レベルを選択する
	/// </summary>
	/// <param name="iIndex">選択するレベルのインデックス</param>
	/// <returns>選択が更新された場合は true を返す</returns>
	private bool SelectLevel( int iIndex )
	{
		Stage.Level level = null;
		// A negative index means no selection. Any other index must be below Levels.Length.
		if( iIndex >= 0 )
		{
			level = mStage.Levels[iIndex];
		}

		// 選択に変化がなければ何もせず終了
		if( level == mSelectedLevel )
		{
			return false;
		}

		mSelectedLevel = level;

		// 選択音
		if( SceneManager.IsChangeScene() == false &&
			mSelectedLevel != null )
		{
			SoundManager.Play( SE.ID018 );
		}
		return true;
	}

	/// <summary>
	/// 表示を更新する
	/// </summary>
	private void UpdateStatus()
	{
		if( mSelectedLevel == null )
		{
			Bronze.Text = "--------";
			Silver.Text = "--------";
			Gold.Text = "--------";

			CurrentLevel.Clear();
		}
		else
		{
			if( mSelectedLevel.IsUnlocked() )
			{
				// 各ランクの撃破率条件
				int[] rateGoal = Singleton<Stages>.GetInstance().RankRates;
				// RankRates needs at least three entries, ordered bronze, silver, gold.
				Bronze.Text = GameStrings.GetString( "LevelSelect_RankCondition", rateGoal[0] );
				Silver.Text = GameStrings.GetString( "LevelSelect_RankCondition", rateGoal[1] );
				Gold.Text = GameStrings.GetString( "LevelSelect_RankCondition", rateGoal[2] );
			}
			else
			{
				Bronze.Text = "--------";
				Silver.Text = "--------";
				Gold.Text = "--------";
			}

			// 現在のレベルを表示
			CurrentLevel.SetString( string.Format( "{0}-{1}", mSelectedLevel.Stage.Index+1, mSelectedLevel.Index+1 ) );

			// リスト内の表示も更新
			foreach( var item in LevelList.GetItems() )
			{
				var ui = item.GetComponent<UI_StageLevel>();
				ui.UpdateStatus();
			}
		}
	}
}
