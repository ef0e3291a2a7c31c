/*
 * Battle scene state. Loading creates a BattleManager from a prefab under the current scene root
 * and waits for its Prepare. Exiting finishes and terminates that manager, releases the map,
 * saves, and may show a full-screen ad before the next scene. Its interrupts start the battle when
 * fade-in begins and resume from pause once fade-out ends.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// 戦闘シーン.
/// </summary>
public class Scene_Battle : Scene {
	//============================================================
	// INITIALIZE
	//============================================================
	public Scene_Battle() : base() {}

	//============================================================
	// Process
	//============================================================
	protected override IEnumerator SceneInitialize() {
		// 戦闘管理者
		BattleManager	aPrefab	= (BattleManager)Resources.Load("Objects/BattleManager", typeof(BattleManager));

		yield return null;

		// SceneManager.Instantiate parents the copy under the current scene's root, so
		// DestroyScene removes it when the scene exits.
		SceneManager.Instantiate(aPrefab);
		yield return null;
		aPrefab	= null;

		// マップの準備
		yield return BattleManager.GetInstance().Prepare();
		yield return null;
	}

	protected override IEnumerator SceneTerminate() {
		// 戦闘管理者が生成されていたら終了処理
		if(BattleManager.GetInstance() != null) {
			// Runs only when a BattleManager exists, so exiting before one was created skips
			// Finish and Terminate.
			yield return BattleManager.GetInstance().Finish();
			BattleManager.Terminate();
		}

		// リソースとオブジェクトを全て終了
		yield return MapManager.Release();

		// セーブ
		GameData.Save(true);

		// シーン切り替え時には広告表示
		if(	SceneManager.GetRequestScene() != Game.Scene.BATTLE &&		// 戦闘に戻る時はダメ
			TutorialManager.IsFinish(TutorialID.FIRST) &&				// チュートリアルが終わっていること
			!Game.IsReleaseAd()) {										// 解放キーを買ってない
			// 全画面広告表示
			Native.ShowFullScreenAds();

			// 閉じるまで止めて置く(生成確認）
			while(Native.IsFullScreenAds()) {
				// Holds the scene change here until the ad closes.
				yield return null;
			}
		}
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
			// 戦闘を始める
			BattleManager.GetInstance().Begin();
		}break;
		case INTERRUPT_FADE_OUT_FINISH: {
			// 戦闘に戻る時だけ BGMを止める
			if(SceneManager.GetRequestScene() == Game.Scene.BATTLE) {
				// The BGM is stopped only when the next scene is the battle again. For other
				// destinations the music is left to that scene.
				SoundManager.Stop(1.0f);
			}

			// ポーズ解除
			BattleManager.Resume();
		}break;
		}

		// The base call handles LOADING_START, which starts the exit process, and returns 1.
		return base.Interrupt(iParameter);
	}
}
