/*
 * Credits scene state. It loads map 101, shows the white or black object set by the clear and
 * ending flags, prepares the menu and an optional clear effect, and initializes spiral walkers.
 * Music, menu, tutorial, camera animation and walkers start when fade-in begins. On exit it tears
 * these down, releases the map and UI, and saves.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// クレジットシーン.
/// </summary>
public class Scene_Credits : Scene {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// メニュー名.
	/// </summary>
	private const string MENU_NAME	= "Menu_Credits";

	/// <summary>
	/// マネージャー.
	/// </summary>
	private CreditsManager				mManager;

	/// <summary>
	/// 螺旋ウォークアニメーションを行うオブジェクトリスト.
	/// </summary>
	private List<SpiralWalk>			mWalks;

	/// <summary>
	/// クリア演出.
	/// </summary>
	private Transform					mCreditEffect;

	/// <summary>
	/// クリアTEXT.
	/// </summary>
	private Transform					mStageClear;

	//============================================================
	// INITIALIZE
	//============================================================
	public Scene_Credits() : base() {}

	//============================================================
	// Process
	//============================================================
	/// <summary>
	/// シーンを初期化.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator SceneInitialize() {
		// マップ読み込み
		yield return MapManager.Load(101);

		yield return null;

		// Relies on the map just loaded containing an object named "CreditsManager".
		mManager = GameObject.Find("CreditsManager").GetComponent<CreditsManager>();

		// 黒か白
		bool aIsBlack	= Game.IsClear() && !Game.IsEnding();

		// 切替
		foreach(GameObject aWhite in mManager.Whites) {
			// Black is used only when the game is cleared and the ending flag is off. For example,
			// cleared with the ending flag on shows the white set.
			aWhite.SetActiveRecursively(!aIsBlack);
		}
		foreach(GameObject aBlack in mManager.Blacks) {
			aBlack.SetActiveRecursively(aIsBlack);
		}

		UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME, true);

		yield return null;

		// リソース読み込み
		if(Game.IsClear()) {
			// The clear effect is created only after a clear, and SceneTerminate destroys it only
			// if it is non-null.
			mCreditEffect = UI_Manager.CreateUI<Transform>("UI_CreditEff");
			yield return null;
		}

		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;

		// The list is always created, even when it stays empty, so the loops in Interrupt and
		// SceneTerminate need no null check.
		mWalks = new List<SpiralWalk>();
		if(Game.IsClear() && !Game.IsEnding()) {
			// それぞれ登録＆初期化
			foreach(SpiralWalk aWalk in mManager.Walks) {
				aWalk.Initialize();
				mWalks.Add(aWalk);
			}

			// 並行でやっていく
			yield return null;
		}

		// The credits BGM is played and stopped here only if it is not already current. The
		// fade-in interrupt plays it again unless the previous scene was TITLE.
		if(SoundManager.GetCurrentBGM() != BGM.VOCL_CREDITS) {
			SoundManager.Play(BGM.VOCL_CREDITS);
			SoundManager.Stop();
		}
	}

	/// <summary>
	/// シーン終了処理
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator SceneTerminate() {
		// メニューデータ削除
		yield return TerminateMenu(MENU_NAME);

		// リソース削除
		if(mCreditEffect != null) {
			GameObject.Destroy(mCreditEffect.gameObject);
			mCreditEffect = null;

			yield return null;
		}

		// 螺旋歩行終了
		foreach(SpiralWalk aWalk in mWalks) {
			aWalk.Terminate();
		}
		mWalks.Clear();
		mWalks = null;

		yield return null;

		// データ削除
		yield return MapManager.Release();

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
			if(SceneManager.GetPreviousScene() != Game.Scene.TITLE) {
				SoundManager.Play(BGM.VOCL_CREDITS);
			}

			// UI起動
			UI_Manager.BootMenu(null, MENU_NAME);

			// 起動通知
			TutorialManager.BootTutorial();

			// カメラアニメ‐ション
			if(Game.IsClear() && !Game.IsEnding()) {
				// Jumps 120 seconds into the clip and plays it at 3.4 times speed.
				mManager.CameraAnimation.Play("CAM_CreditsEnding");
				mManager.CameraAnimation["CAM_CreditsEnding"].time	= 120;
				mManager.CameraAnimation["CAM_CreditsEnding"].speed	= 3.4f;
			}

			// 螺旋歩行を開始する
			float	aPlus	= 3.0f;
			for(int i = 0; i < mWalks.Count; i++) {
				// Walker i receives 3 × (i + 1) as its first value, so three walkers get 3, 6 and
				// 9. All of them get 0.16 as the second value.
				mWalks[i].SetUp(aPlus * (i + 1), 0.16f);
			}
		}break;
		case INTERRUPT_FADE_OUT_FINISH: {
			// 終わって終了するなら止める
			if(SceneManager.GetRequestScene() != Game.Scene.TITLE) {
				// The music keeps playing when the next scene is TITLE and stops for any other
				// scene.
				SoundManager.Stop(1.0f);
			}
		}break;
		}

		return base.Interrupt(iParameter);
	}
}
