/*
 * Options screen for BGM volume, SE volume and language. Button groups named BGM, SE and Language
 * route their child presses. On and Off set the volume to 1 or 0, Slider starts sampling, and
 * Previous and Next step the language cyclically through Localize. While a slider samples, Update
 * copies its value into SoundManager every frame. UpdateStatus pulls the stored volumes and
 * language back into the sliders and the per-language renderers. Opening and closing fade alpha
 * over 0.3 seconds through iTween and OnUpdateAlpha.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// オプション画面のメニュー
/// </summary>
public class Menu_Option : ELEZ_Menu
{
	/// <summary>
	/// BGMのスライダー.
	/// </summary>
	public UI_Slider BGMSlider = null;
	/// <summary>
	/// SEのスライダー.
	/// </summary>
	public UI_Slider SESlider = null;
	/// <summary>
	/// 各言語.
	/// </summary>
	public Renderer[] Languages = null;

	/// <summary>
	/// SEをサンプリングしているか.
	/// </summary>
	private bool mIsSamplingSE = false;

	/// <summary>
	/// リセット要求.
	/// </summary>
	private bool mIsResetRequest = false;
	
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

		ELEZ_ButtonGroup group = iButton as ELEZ_ButtonGroup;
		if( group != null )
		{
			// BGM
			if( group.name == "BGM" )
			{
				ELEZ_ButtonAction caller = group.GetCaller();

				if( caller.name == "On" )
				{
					SoundManager.SetVolumeBGM( 1.0f );
					UpdateStatus();
				}
				else if( caller.name == "Off" )
				{
					SoundManager.SetVolumeBGM( 0.0f );
					UpdateStatus();
				}
				else if( caller.name == "Slider" )
				{
					ELEZ_ButtonGroup grp = caller as ELEZ_ButtonGroup;
					ELEZ_ButtonAction cll = grp.GetCaller();
					// Passes whether the pressed child of the slider was something other than its
					// Cursor.
					BGMSlider.StartSampling( cll.name != "Cursor" );
				}
				return true;
			}
			// SE
			else if( group.name == "SE" )
			{
				ELEZ_ButtonAction caller = group.GetCaller();

				if( caller.name == "On" )
				{
					SoundManager.SetVolumeSE( 1.0f );
					// A sample SE plays after the volume change so the new level is heard; after
					// Off it plays at volume 0.
					SoundManager.Play( SE.ID002 );
					UpdateStatus();
				}
				else if( caller.name == "Off" )
				{
					SoundManager.SetVolumeSE( 0.0f );
					SoundManager.Play( SE.ID002 );
					UpdateStatus();
				}
				else if( caller.name == "Slider" )
				{
					ELEZ_ButtonGroup grp = caller as ELEZ_ButtonGroup;
					ELEZ_ButtonAction cll = grp.GetCaller();
					SESlider.StartSampling( cll.name != "Cursor" );
					// Marks that SE sampling began, so Update plays one sample sound when it ends.
					mIsSamplingSE = true;
				}
				return true;
			}
			// 言語
			else if( group.name == "Language" )
			{
				ELEZ_ButtonAction caller = group.GetCaller();
				
				if( caller.name == "Previous" )
				{
					int language = (int)Localize.GetLanguage();
					int languageMax = (int)Localize.Language.MAX;
					// Adding MAX-1 before the modulo steps back without going negative. With a MAX
					// of 3, index 0 becomes (0+2)%3 = 2, wrapping to the last language.
					language = ( language + ( languageMax - 1 ) ) % languageMax;
					Localize.SetLanguage( (Localize.Language)language );
					UpdateStatus();
				}
				else if( caller.name == "Next" )
				{
					int language = (int)Localize.GetLanguage();
					int languageMax = (int)Localize.Language.MAX;
					// The forward step wraps to 0; with a MAX of 3, index 2 becomes 0.
					language = ( language + 1 ) % languageMax;
					Localize.SetLanguage( (Localize.Language)language );
					UpdateStatus();
				}
				return true;
			}
		}

		if( iButton.name == "Help" )
		{
			UI_Manager.BootChildMenu( this, "Menu_Help" );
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

		// 戻った時はサンプリングを終了
		mIsSamplingSE = false;

		// 表示を更新する
		UpdateStatus();
		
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

		// すべてのゲージを初期化
		foreach( var gauge in GetComponentsInChildren<ELEZ_Gauge>() )
		{
			// Every ELEZ_Gauge under this menu is set up once at start.
			gauge.SetUp();
		}

		OnUpdateAlpha( 0.0f );
	}

	private void Update()
	{
		// 無効時には処理しない
		if( IsEnable() == false )
		{
			return;
		}
		
		if( SceneManager.IsChangeScene() )
		{
			return;
		}
		
		// Slider values are not applied while the menu is disabled, while a scene change is under
		// way, or while the debug menu is open.
		if( GameDebug.IsDebugMenu() )
		{
			return;
		}

		// BGM の更新
		if( BGMSlider.IsSampling() )
		{
			SoundManager.SetVolumeBGM( BGMSlider.GetValue() );
		}

		// SE の更新
		if( SESlider.IsSampling() )
		{
			SoundManager.SetVolumeSE( SESlider.GetValue() );
		}
		else if( mIsSamplingSE )
		{
			// On the first frame after SE sampling stops, this plays one sample at the final
			// volume and clears the flag so it plays only once.
			SoundManager.Play( SE.ID002 );
			mIsSamplingSE = false;
		}
	}

	/// <summary>
	/// 表示を更新する.
	/// </summary>
	private void UpdateStatus()
	{
		// スライダーの更新
		BGMSlider.SetValue( SoundManager.GetVolumeBGM() );
		SESlider.SetValue( SoundManager.GetVolumeSE() );

		// 言語情報の更新
		int language = (int)Localize.GetLanguage();
		for( int i = 0; i < Languages.Length; ++i )
		{
			// Only the renderer whose index equals the language value is enabled; if that value is
			// past the array, none are.
			Languages[i].enabled = ( i == language );
		}
	}

	/// <summary>
	/// ダイアログを終了したときに実行されます.
	/// </summary>
	/// <param name="iDialog">終了したダイアログ.</param>
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		// リセットの場合
		if( mIsResetRequest )
		{
			if( iDialog.GetResult() == UI_Manager.DIALOG_YES )
			{
				GameData.Reset();
				SceneManager.RequestScene( Game.Scene.TITLE, true );
				Terminate();
			}
			mIsResetRequest = false;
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
