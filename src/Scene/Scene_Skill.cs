/*
 * Skill tree scene state. Initialization gets the skill menu, disables its tree and boots the
 * menu, then unloads unused assets, runs a GC and plays then stops BGM_SKILL. Fade-in start plays
 * the BGM. Fade-in finish opens the tree only if no tutorial was booted. On exit the menu is
 * terminated, all menus are destroyed and the game is saved.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// スキルシーン.
/// </summary>
public class Scene_Skill : Scene {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// メニュー名.
	/// </summary>
	private const string MENU_NAME	= "Menu_Skill";

	//============================================================
	// INITIALIZE
	//============================================================
	public Scene_Skill() : base() {}

	//============================================================
	// Process
	//============================================================
	/// <summary>
	/// シーンを初期化.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator SceneInitialize() {
		// なぜか初期化されないので、スキルツリーが開かれた状態で始まるとバグる
		Menu_Skill	aMenu	= UI_Manager.GetMenu<Menu_Skill>(MENU_NAME, true);
		// The tree stays disabled until INTERRUPT_FADE_IN_FINISH decides whether to open it.
		aMenu.SkillTreeUI.SetEnabled(false);

		// Unlike the main scene, this menu is booted during initialization rather than at fade-in.
		UI_Manager.BootMenu(null, MENU_NAME);

		yield return null;

		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;

		// BGM再生
		SoundManager.Play(BGM.BGM_SKILL);
		SoundManager.Stop();
		yield return null;
	}

	/// <summary>
	/// シーン終了処理
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator SceneTerminate() {
		// メニューデータ削除
		yield return TerminateMenu(MENU_NAME);

		// UI削除
		UI_Manager.DestroyMenus();

		yield return null;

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
			// BGM再生
			SoundManager.Play(BGM.BGM_SKILL);
		}break;
		case INTERRUPT_FADE_IN_FINISH: {
			// チュートリアル起動のタイミングで、スキルはオープンしない
			if(!TutorialManager.BootTutorial()) {
				// スキルツリーオープン
				Menu_Skill	aMenu	= UI_Manager.GetMenu<Menu_Skill>(MENU_NAME, false);
				// This runs only when BootTutorial returns false, so a booted tutorial leaves the
				// tree closed.
				aMenu.SkillTreeUI.SetEnabled(true);
			}
		}break;
		// Stops the BGM after every fade-out, whatever the next scene is.
		case INTERRUPT_FADE_OUT_FINISH: {
			// BGM停止
			SoundManager.Stop(1.0f);
		}break;
		}

		return base.Interrupt(iParameter);
	}
}
