/*
 * Runs the main screen. It builds a rotatable preview of the player and dog, routes main-menu,
 * store, aim-mode and class buttons, and exposes setters that let tutorial code enable parts of
 * the screen. Awake creates the soul and main-menu UI. SetUpPlayer must run before the class
 * buttons are used, because they touch mPlayer and mDog. UpdateStatus rebuilds the arrows, texts,
 * class visuals and aim switch from Player, Game and Skills after each change. After the first
 * tutorial, BringIn shows the daily bonus or, failing that, a one-time class-unlock message.
 */
using UnityEngine;

/// <summary>
/// メイン画面のメニュー
/// </summary>
public class Menu_Main : ELEZ_Menu
{
	/// <summary>
	/// Inspector references. The locators parent the objects spawned at runtime, and ClassLevels
	/// holds one object per class index.
	/// </summary>
	public Transform PlayerLocator = null;
	public Transform DogLocator = null;
	public Transform SoulLocator = null;
	public Transform MainMenuLocator = null;
	public SpriteText SwipeMessage = null;
	public SpriteText ClassMessage = null;
	public GameObject[] ClassLevels = null;
	public GameObject ClassPrevious = null;
	public GameObject ClassNext = null;
	public Animation AimMode = null;
	public EL_FlickRotation PlayerRotation = null;
	public UI_Area RotationArea = null;
	public GameObject Back = null;

	/// <summary>
	/// 各メニューボタン.
	/// </summary>
	private Animation mMainMenu = null;

	/// <summary>
	/// ソウル.
	/// </summary>
	private UI_Soul mSoulUI = null;

	/// <summary>
	/// 自身をプレイするプレイヤー.
	/// </summary>
	private PlayerController mPlayer = null;
	/// <summary>
	/// プレイヤーと共に表示する犬.
	/// </summary>
	private DogController mDog = null;

	/// <summary>
	/// バックボタンの有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効.</param>
	public void SetBack( bool iIs )
	{
		TutorialManager.SetButtons( Back, iIs );
	}

	/// <summary>
	/// ソウル購入の有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効.</param>
	public void SetStore( bool iIs )
	{
		TutorialManager.SetButtons( mSoulUI, iIs );
	}

	/// <summary>
	/// オートエイムボタンの有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効.</param>
	public void SetAimMode( bool iIs )
	{
		TutorialManager.SetButtons( AimMode, iIs );
	}

	/// <summary>
	/// メインメニュー全体の有効化を設定する.
	/// </summary>
	/// <param name="iIs">true で有効、false で無効.</param>
	public void SetMain( bool iIs )
	{
		TutorialManager.SetButtons( mMainMenu, iIs );
	}

	/// <summary>
	/// メインメニュー内のオブジェクトを取得する.
	/// </summary>
	/// <param name="iName">オブジェクトの名前.</param>
	/// <returns>オブジェクト.</returns>
	public Transform GetMain( string iName )
	{
		return TutorialManager.GetTransform( mMainMenu, iName );
	}

	/// <summary>
	/// プレイヤーを生成して表示
	/// </summary>
	public void SetUpPlayer()
	{
		// Only one preview exists at a time; RemovePlayer clears mPlayer so that this method can
		// rebuild it.
		if( mPlayer != null )
		{
			return;
		}

		Transform trans = Resources.Load( "Objects/Player", typeof( Transform ) ) as Transform;
		Transform clone = SceneManager.Instantiate( trans );

		// Assigning a parent keeps world scale by rewriting localScale, so the prefab's own local
		// scale is saved here and restored after parenting.
		Vector3 scale = clone.localScale;
		clone.parent = PlayerLocator;
		clone.localPosition = Vector3.zero;
		clone.localRotation = Quaternion.identity;
		clone.localScale = scale;
		// Every transform in the clone, including its root, is moved to GameLayer.MENU_MODEL.
		foreach( var t in clone.GetComponentsInChildren<Transform>() )
		{
			t.gameObject.layer = GameLayer.MENU_MODEL;
		}

		trans = null;


		mPlayer = clone.GetComponent<PlayerController>();
		mPlayer.SetUp( Player.GetMyself(), PlayerState.MENU_MAIN );

		Transform dog = Resources.Load( "Objects/Dog", typeof( Transform ) ) as Transform;
		Transform dogClone = SceneManager.Instantiate( dog );
		mDog = dogClone.GetComponent<DogController>();
		// The dog is bound to the preview player's unit, so it has to be created after mPlayer is
		// set up.
		mDog.SetUp( mPlayer.GetUnit(), false );
		mDog.SetModelPlayer( Player.GetMyself() );

		scale = dogClone.localScale;
		dogClone.parent = DogLocator;
		dogClone.localPosition = Vector3.zero;
		dogClone.localRotation = Quaternion.identity;
		dogClone.localScale = scale;
		foreach( var d in mDog.GetComponentsInChildren<Transform>() )
		{
			d.gameObject.layer = GameLayer.MENU_MODEL;
		}

		dog = null;

		// 強制的に待機状態に戻す
		mDog.GetUnit().ChangeState<UnitState>( UnitState.IDLE, true, true );
	}

	/// <summary>
	/// プレイヤーを削除
	/// </summary>
	public void RemovePlayer()
	{
		// Player and dog are created and cleared together, so one null check covers both.
		if( mPlayer != null )
		{
			Destroy( mPlayer.gameObject );
			Destroy( mDog.gameObject );
			mPlayer = null;
			mDog = null;
		}
	}

	/// <summary>
	/// 画面の有効・無効を設定する
	/// </summary>
	/// <param name="iIs">true -> 有効にする false -> 無効にする</param>
	public override void SetEnable( bool iIs )
	{
		// Rotation input is cleared whether the screen is enabled or disabled; Update turns it
		// back on only when a new touch begins.
		base.SetEnable( iIs );

		// プレイヤー回転の入力を解除する
		PlayerRotation.Enable = false;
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

		// Presses are ignored while the main-menu animation plays, such as the appear clip started
		// in BringIn.
		if( mMainMenu.isPlaying )
		{
			return false;
		}
		
		if( iButton is UI_Soul )
		{
			UI_Manager.BootMenu( gameObject, "Menu_Store" );
			return true;
		}
		
		// ステータス
		if( iButton.name == "UI_MainMenu" )
		{
			// The main menu is a single button group; GetCaller gives the pressed child, and its
			// name picks the destination.
			ELEZ_ButtonGroup button = iButton as ELEZ_ButtonGroup;
			ELEZ_ButtonAction caller = button.GetCaller();
			if( caller.name == "Status" )
			{
				// ステータス画面へ
				SceneManager.RequestSceneNoLoading( Game.Scene.STATUS );
				TutorialManager.Feedback();
				return true;
			}
			else if( caller.name == "Skill" )
			{
				// スキル画面へ
				SceneManager.RequestSceneNoLoading( Game.Scene.SKILL );
				TutorialManager.Feedback();
				return true;
			}
			else if( caller.name == "Stage" )
			{
				// ステージ選択画面へ
				SceneManager.RequestSceneNoLoading( Game.Scene.STAGE_SELECT );
				TutorialManager.Feedback();
				return true;
			}
			else if( caller.name == "Option" )
			{
				// オプション画面へ
				UI_Manager.BootMenu( gameObject, "Menu_Option" );
				return true;
			}
		}
		
		// オートエイム
		if( iButton.name == "AimMode" )
		{
			Game.SetAutoAim( !Game.IsAutoAim() );
			UpdateStatus();
			return true;
		}

		// クラス選択
		if( iButton.name == "Class" )
		{
			Player player = Player.GetMyself();

			ELEZ_ButtonGroup button = iButton as ELEZ_ButtonGroup;
			ELEZ_ButtonAction caller = button.GetCaller();
			if( caller.name == "Previous" )
			{
				int playerClass = (int)player.GetClass();
				// This pre-decrements and then clamps. From LEVEL_1 the value drops one below and
				// is pushed back to LEVEL_1, so the class never goes under the first level.
				playerClass = Mathf.Max( --playerClass, (int)Player.Class.LEVEL_1 );
				player.SetClass( (Player.Class)playerClass );

				// After a class change, the player model is reverted, the dog's stats and model
				// are refreshed, and the screen is redrawn.
				mPlayer.GetBuilder().Revert();
				mDog.GetUnit().UpdateStatus();
				mDog.UpdateModel();
				UpdateStatus();
			}
			else if( caller.name == "Next" )
			{
				int playerClass = (int)player.GetClass();
				int playerClassMax = (int)player.GetClassMax();
				// The upper bound is the player's unlocked maximum; for example, class 2 with a
				// maximum of 2 stays at 2.
				playerClass = Mathf.Min( ++playerClass, playerClassMax );
				player.SetClass( (Player.Class)playerClass );

				mPlayer.GetBuilder().Revert();
				mDog.GetUnit().UpdateStatus();
				mDog.UpdateModel();
				UpdateStatus();
			}

			return true;
		}

		// サブクラスで処理が受け付けられない場合は、基底クラスのOnButtonPressedを呼ぶ
		return base.OnButtonPressed( iButton );
	}

	/// <summary>
	/// バック処理.
	/// </summary>
	protected override void OnBack()
	{
		// タイトル画面へ
		SceneManager.RequestScene( Game.Scene.TITLE );
	}
	
	/// <summary>
	/// この画面を開きます
	/// </summary>
	/// <param name="iResumeObject">スタックの後ろにあるオブジェクト.</param>
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		mMainMenu.Play( "UI_MainMenu_Appear" );
		SoundManager.Play( SE.ID022 );
		AimMode.Play( "UI_AimMode" );
		UpdateStatus();

		if( TutorialManager.IsFinish( TutorialID.FIRST ) )
		{
			// デイリーボーナス画面を開く
			if( DailyBonuses.BootDailyBonusMenu( gameObject ) )
			{
				// 広告の開始に伴うリサイズ
				UI_Manager.ResolutionAdjustment();
			}
			// クラスが解放された場合はここでメッセージ表示
			else if( Player.GetMyself().IsNewClass() )
			{
				// This is reached only when no daily bonus menu opened; otherwise OnDismissFinish
				// shows the message after that menu closes. Clearing the flag keeps it to one
				// showing.
				UI_Manager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Dialog_ClassUnlockMessage_Main" ) );
				Player.GetMyself().SetNewClass( false );
			}
		}
	}

	protected override void OnDismissFinish( ELEZ_Menu iMenu )
	{
		// When a closed menu is Menu_DailyBonus, this shows the class-unlock message that BringIn
		// held back.
		base.OnDismissFinish( iMenu );

		// デイリーボーナス終了後にメッセージ表示
		if( iMenu.name == "Menu_DailyBonus" && Player.GetMyself().IsNewClass() )
		{
			UI_Manager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Dialog_ClassUnlockMessage_Main" ) );
			Player.GetMyself().SetNewClass( false );
		}
	}

	/// <summary>
	/// This メソッド.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// 各メニューボタン
		mMainMenu = null;

		mSoulUI = UI_Manager.CreateUI<UI_Soul>( SoulLocator, "UI_Soul" );

		// 自身をプレイしているプレイヤー
		mPlayer = null;
		mDog = null;

		mSoulUI.SetUp();

		Transform mainMenu = UI_Manager.CreateUI<Transform>( MainMenuLocator, "UI_MainMenu" );
		// The group is set up before its Animation is cached in mMainMenu, which BringIn and
		// OnButtonPressed use.
		mainMenu.GetComponent<ELEZ_ButtonGroup>().SetUp();
		mMainMenu = mainMenu.GetComponent<Animation>();
	}
	
	/// <summary>
	/// 更新を行います.
	/// </summary>
	private void Update()
	{
		// フェード中なら入力を受け付けない
		if( SceneManager.IsChangeScene() )
		{
			return;
		}

		EL_InputManager.Touch inTouch = new EL_InputManager.Touch();
		if( EL_InputManager.GetTouch( out inTouch ) )
		{
			// Only the Began phase can enable rotation. A touch that starts on UI or outside
			// RotationArea never rotates the model, and later phases leave the state unchanged
			// until the touch ends.
			if( inTouch.Phase == TouchPhase.Began )
			{
				// タッチしたのが回転入力可能領域で、UI領域外なら回転入力として受け付ける
				if( RotationArea.IsArea( inTouch.Position ) && UI_Manager.IsBetweenUI( inTouch.Position ) == false )
				{
					PlayerRotation.Enable = true;
				}
			}
		}
		else
		{
			PlayerRotation.Enable = false;
		}
	}

	/// <summary>
	/// 画面を更新する.
	/// </summary>
	private void UpdateStatus()
	{
		// ソウル情報を更新
		mSoulUI.UpdateStatus();

		// クラス切り替えボタンの更新
		Player player = Player.GetMyself();
		int playerClass = (int)player.GetClass();
		int playerClassMax = (int)player.GetClassMax();
		// The arrows hide at the ends: Previous needs a class above LEVEL_1, and Next needs one
		// below the unlocked maximum.
		ClassPrevious.SetActiveRecursively( playerClass > (int)Player.Class.LEVEL_1 );
		ClassNext.SetActiveRecursively( playerClass < playerClassMax );
		
		// 各文言を取得
		SwipeMessage.Text = GameStrings.GetString( "Main_SwipeMessage" );
		int skillLevelNext = Skills.GetNextLevelCount();
		// The class hint appears only while Skills reports a positive count; with 0 the label is
		// empty.
		ClassMessage.Text = skillLevelNext > 0 ? GameStrings.GetString( "Main_ClassMessage", skillLevelNext ) : string.Empty;

		// クラスモデルの更新
		for( int i = 0; i < ClassLevels.Length; ++i )
		{
			// Only the entry whose index equals the current class value is active, so the array
			// order must follow the class enum.
			ClassLevels[i].SetActiveRecursively( i == playerClass );
		}

		// オートエイムのスイッチ
		var state = AimMode["UI_AimMode"];
		// The switch clip runs backwards when auto-aim is on and forwards when it is off. Clamping
		// the time into the clip lets a time that ran past either end start the opposite motion at
		// once.
		state.speed = Game.IsAutoAim() ? -1.0f : 1.0f;
		state.time = Mathf.Clamp( state.time, 0.0f, state.length );
	}
}
