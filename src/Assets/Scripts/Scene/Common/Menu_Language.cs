/*
 * Lets the player pick Japanese or English. Pressing either language group applies it through
 * Localize at once and refreshes which of the two selection markers is shown. OK sets the game's
 * language-question flag and closes the menu. Opening and closing fade the menu in or out over 0.3
 * seconds by driving OnUpdateAlpha through an iTween value tween. Awake and Start set alpha to 0
 * first, so the menu stays invisible until that fade-in.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 言語設定画面のメニュー
/// </summary>
public class Menu_Language : ELEZ_Menu
{
	/// <summary>
	/// 選択されている日本語.
	/// </summary>
	public GameObject SelectedJapanese = null;
	/// <summary>
	/// 選択されている英語.
	/// </summary>
	public GameObject SelectedEnglish = null;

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

		// Language choices arrive as button groups named after the language; any other button
		// skips to the checks below.
		ELEZ_ButtonGroup group = iButton as ELEZ_ButtonGroup;
		if( group != null )
		{
			if( group.name == "Japanese" )
			{
				Localize.SetLanguage( Localize.Language.JAPANESE );
				// Refresh right after switching so that only the new language's marker stays
				// visible.
				UpdateStatus();
				return true;
			}
			else if( group.name == "English" )
			{
				Localize.SetLanguage( Localize.Language.ENGLISH );
				UpdateStatus();
				return true;
			}
		}

		// OK
		if( iButton.name == "OK" )
		{
			// Sets the game's language-question flag to true, then starts the fade-out through
			// Terminate.
			Game.SetLanguageQuestion( true );
			Terminate();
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
		// iTween invokes OnUpdateAlpha by name on this object every frame, passing the tweened
		// value as it runs from 1 down to 0.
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

        // 更新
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
	protected override void Awake()
	{
		base.Awake();
		OnUpdateAlpha( 0.0f );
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
	/// 表示を更新する.
	/// </summary>
	private void UpdateStatus()
	{
		Localize.Language language = Localize.GetLanguage();
		// When the language is one of these two, exactly one marker is active; for any other
		// language both are hidden.
		SelectedJapanese.SetActiveRecursively( language == Localize.Language.JAPANESE );
		SelectedEnglish.SetActiveRecursively( language == Localize.Language.ENGLISH );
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
