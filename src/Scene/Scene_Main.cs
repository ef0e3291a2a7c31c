/*
 * Main menu scene state. Initialization creates the main menu, sets up the player on it, unloads
 * unused assets and runs a GC, and plays then stops BGM_MAIN. When fade-in begins, the menu is
 * booted, the tutorial is notified and the BGM plays. When fade-out ends, the BGM stops. On exit
 * the player is removed before the menu is terminated, and the game is then saved without the
 * flag.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// メインシーン.
/// </summary>
public class Scene_Main : Scene {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// メニュー名.
	/// </summary>
	private const string MENU_NAME	= "Menu_Main";

	/// <summary>
	/// プレイヤー.
	/// </summary>
	private PlayerController			mPlayer;

	/// <summary>
	/// 犬.
	/// </summary>
	private DogController				mDog;

	//============================================================
	// INITIALIZE
	//============================================================
	public Scene_Main() : base() {}

	//============================================================
	// Process
	//============================================================
	protected override IEnumerator SceneInitialize() {
		// The menu is fetched with true here, but it is not booted until INTERRUPT_FADE_IN_START.
		Menu_Main aMainMenu = UI_Manager.GetMenu<Menu_Main>(MENU_NAME, true);
		aMainMenu.SetUpPlayer();
		yield return null;

		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;

		// BGM再生
		SoundManager.Play(BGM.BGM_MAIN);
		SoundManager.Stop();
		yield return null;
	}

	protected override IEnumerator SceneTerminate() {
		// Fetched with false at exit, so a missing menu gives null and the player removal is
		// skipped.
		Menu_Main aMainMenu = UI_Manager.GetMenu<Menu_Main>(MENU_NAME, false);
		if(aMainMenu != null) {
			aMainMenu.RemovePlayer();
		}

		yield return TerminateMenu(MENU_NAME);

		// セーブ
		GameData.Save(false);
	}

	//============================================================
	// EventListeners
	//============================================================
	/// <summary>
	/// フェードと実際の Stateの変更のタイミング管理処理.
	/// SceneManagerから呼ばれる.
	/// <see cref="SceneManager.SceneTerminate"/>
	/// <see cref="SceneManager.SceneStart"/>
	/// <see cref="SceneManager.OnSceneFadeOut"/>
	/// <see cref="SceneManager.OnSceneFadeIn"/>
	/// </summary>
	/// <param name="iParameter">割り込みのパラメータ</param>
	/// <returns>割り込み処理を行ったかどうか</returns>
	public override int Interrupt(int iParameter) {
		switch(iParameter) {
		case INTERRUPT_FADE_IN_START: {
			// UI起動
			UI_Manager.BootMenu(null, MENU_NAME);
			// 起動通知
			TutorialManager.BootTutorial();
			// BGM再生
			SoundManager.Play(BGM.BGM_MAIN);
		}break;
		case INTERRUPT_FADE_OUT_FINISH: {
			// Stops the BGM after every fade-out, whatever the next scene is.
			SoundManager.Stop(1.0f);
		}break;
		}

		return base.Interrupt(iParameter);
	}
}
