using System.Collections;

using UnityEngine;

/// <summary>
/// シーン処理.
/// </summary>
public class Scene : EL_FSMState<Game.Scene, SceneManager> {
	//============================================================
	// 変数
	//============================================================
	/// <summary>
	/// フェードアウト開始
	/// </summary>
	public const int INTERRUPT_FADE_OUT_START		= 1;

	/// <summary>
	/// フェードアウト終了
	/// </summary>
	public const int INTERRUPT_FADE_OUT_FINISH		= 2;

	/// <summary>
	/// ローディング開始
	/// </summary>
	public const int INTERRUPT_LOADING_START		= 3;

	/// <summary>
	/// ローディング終了
	/// </summary>
	public const int INTERRUPT_LOADING_FINISH		= 4;

	/// <summary>
	/// フェードイン開始
	/// </summary>
	public const int INTERRUPT_FADE_IN_START		= 5;

	/// <summary>
	/// フェードイン終了
	/// </summary>
	public const int INTERRUPT_FADE_IN_FINISH		= 6;

	//============================================================
	// コンストラクタ
	//============================================================
	public Scene() : base() {}

	/// <summary>
	/// シーン初期化.
	/// </summary>
	/// <returns></returns>
	protected virtual IEnumerator SceneInitialize() { yield return null; }

	/// <summary>
	/// シーン終了処理
	/// </summary>
	/// <returns></returns>
	protected virtual IEnumerator SceneTerminate() { yield return null; }

	//============================================================
	// EL_FSMState
	//============================================================
	public sealed override void Enter() {
		// Returns at once. Initialization runs over several frames as a coroutine on the owning
		// SceneManager.
		GetThis().StartCoroutine(EnterProcess());
	}

	/// <summary>
	/// Teardown is driven by INTERRUPT_LOADING_START through ExitProcess, not by Exit.
	/// </summary>
	public sealed override void Exit() {
	}

	//============================================================
	// Processes
	//============================================================
	/// <summary>
	/// ステートを変更する時に呼ばれるProcess.
	/// </summary>
	/// <returns></returns>
	public System.Collections.IEnumerator EnterProcess() {
		// 初期化
		yield return GetThis().StartCoroutine(SceneInitialize());

		// ローディング画面があるなら呼ばれるのを待つ
		UI_Loading	aLoadingUI	= UI_Manager.GetLoadingUI();
		// With no loading UI, the scene starts as soon as SceneInitialize has finished.
		if(aLoadingUI != null) {
			// ローディング終了
			aLoadingUI.SetFinish();

			// 終了演出待ち
			while(!aLoadingUI.IsFinishAnimation()) {
				yield return null;
			}
		}

		// シーン スタート！
		GetThis().SceneStart();
	}

	/// <summary>
	/// ステートを変更する時に呼ばれるProcess.
	/// </summary>
	/// <returns></returns>
	private System.Collections.IEnumerator ExitProcess() {
		// シーン終了処理
		yield return GetThis().StartCoroutine(SceneTerminate());

		// シーンを消す
		yield return GetThis().StartCoroutine(GetThis().DestroyScene(GetID()));

		// シーン終わり！
		GetThis().SceneTerminate();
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
		// On LOADING_START, ExitProcess runs the subclass teardown, destroys the scene's objects,
		// and then asks SceneManager to switch to the requested scene.
		switch(iParameter) {
		case INTERRUPT_LOADING_START: {
			// シーンを消す
			GetThis().StartCoroutine(ExitProcess());
		}break;
		}

		// Always nonzero. SceneManager changes state itself only when this returns 0, so the
		// switch is always left to ExitProcess. Subclasses return this base value.
		return 1;
	}

	//============================================================
	// OTHER
	//============================================================
	/// <summary>
	/// 指定メニューを実行中止にして待つ
	/// </summary>
	/// <param name="iMenuName"></param>
	/// <returns></returns>
	protected YieldInstruction TerminateMenu(string iMenuName) {
		// Looked up with false; a missing menu passes null, which TerminateMenuProcess finishes
		// after one frame.
		return TerminateMenu(UI_Manager.GetMenu<ELEZ_Menu>(iMenuName, false));
	}

	/// <summary>
	/// 指定メニューを実行中止にして待つ
	/// </summary>
	/// <param name="iMenu"></param>
	/// <returns></returns>
	protected YieldInstruction TerminateMenu(ELEZ_Menu iMenu) {
		// Returns the Coroutine so callers can yield on it and wait for the menu to close.
		return GetThis().StartCoroutine(TerminateMenuProcess(iMenu));
	}

	/// <summary>
	/// 指定メニューを実行中止にして待つ
	/// </summary>
	/// <param name="iMenu"></param>
	/// <returns></returns>
	private IEnumerator TerminateMenuProcess(ELEZ_Menu iMenu) {
		// 実行中止
		while(iMenu != null && !iMenu.IsTerminate()) {
			// Terminate is sent again each frame until the menu reports it has terminated.
			iMenu.Terminate();
			yield return null;
		}

		// After terminating, wait until the menu is no longer booted.
		while(iMenu != null && iMenu.IsBoot()) {
			yield return null;
		}

		// One more frame before the caller goes on.
		yield return null;
	}

	
}
