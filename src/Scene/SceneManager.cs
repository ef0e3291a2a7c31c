using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// シーン管理.
/// </summary>
public class SceneManager : Singleton<SceneManager> {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// ローディングするかどうか.
	/// </summary>
	private static bool								sIsRenderLoading	= true;

	/// <summary>
	/// 自身の GameObject
	/// </summary>
	private static GameObject						sGameObject;

	/// <summary>
	/// 自身の Transform
	/// </summary>
	private static Transform						sTransform;

	/// <summary>
	/// シーン別Transform
	/// </summary>
	private static Dictionary<Game.Scene, Transform>	sSceneTransforms;

	/// <summary>
	/// ステートマシン.
	/// 
	/// <note>
	/// フェードアウト処理後、ステートマシンで状態を変更する
	/// </note>
	/// </summary>
	private static EL_FSM<Game.Scene, SceneManager>		sFSM;

	/// <summary>
	/// 切り替え先のシーン.
	/// ステートマシンの終了時に呼ばれる.
	/// </summary>
	private static Game.Scene						sRequestScene;

	/// <summary>
	/// シーンを切り替え中か.
	/// </summary>
	private static bool								sIsChangeScene;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 前のシーンを取得する.
	/// </summary>
	/// <returns></returns>
	public static Game.Scene GetPreviousScene() {
		return sFSM.GetPreviousState();
	}

	/// <summary>
	/// 次に呼ばれるシーンを取得する.
	/// </summary>
	/// <returns></returns>
	public static Game.Scene GetRequestScene() {
		return sRequestScene;
	}

	/// <summary>
	/// 現在のシーンを取得する.
	/// </summary>
	/// <returns></returns>
	public static Game.Scene GetCurrentScene() {
		return sFSM.GetCurrentState();
	}

	/// <summary>
	/// シーン切り替え中か.
	/// </summary>
	/// <returns></returns>
	public static bool IsChangeScene() {
		return sIsChangeScene;
	}

	/// <summary>
	/// ローディングを描画するかどうかを取得する.
	/// </summary>
	/// <returns></returns>
	public static bool IsRenderLoading() {
		return sIsRenderLoading;
	}

	//============================================================
	// GLOBAL_METHODS
	//============================================================
	/// <summary>
	/// シーン切り替えリクエスト. ローディング画面なし
	/// </summary>
	/// <param name="iScene">シーン</param>
	/// <param name="iIsReload">リロードを許可するかどうか</param>
	/// <returns>現在シーン切り替え中ならスルーされる</returns>
	public static bool RequestSceneNoLoading(Game.Scene iScene, bool iIsReload = false) {
		return RequestScene(iScene, iIsReload, false);
	}

	/// <summary>
	/// シーン切り替えリクエスト.
	/// </summary>
	/// <param name="iScene">シーン</param>
	/// <param name="iIsReload">リロードを許可するかどうか</param>
	/// <returns>現在シーン切り替え中ならスルーされる</returns>
	public static bool RequestScene(Game.Scene iScene, bool iIsReload = false) {
		return RequestScene(iScene, iIsReload, true);
	}

	/// <summary>
	/// シーン切り替えリクエスト.
	/// </summary>
	/// <param name="iScene">シーン</param>
	/// <param name="iIsReload">リロードを許可するかどうか</param>
	/// <param name="iIsLoading">ローディング画面を描画するか</param>
	/// <returns>現在シーン切り替え中ならスルーされる</returns>
	public static bool RequestScene(Game.Scene iScene, bool iIsReload, bool iIsLoading) {
		//何度も呼ばれないように
		if(IsChangeScene()) { return false; }

		// 選んだシーンが同じならスルー(リロードしない場合)
		if(!iIsReload && GetRequestScene() == iScene) { return false; }

		// Parameter
		sRequestScene		= iScene;
		// Set before anything else and cleared only in OnSceneFadeIn, so every request made until
		// the fade-in finishes returns false. The same-scene check above compares against the last
		// requested scene, not the current one.
		sIsChangeScene		= true;
		// Read again in StartLoadingProcess and FinishLoadingProcess, so it fixes whether the
		// loading UI appears for this whole change.
		sIsRenderLoading	= iIsLoading;

		// フェードアウト開始
		EL_ScreenFade.Fade(false, sGameObject, "OnSceneFadeOut");

		// Dialogを出なくする
		UI_Manager.SetQuitDialogEnable(false);

		// シーン更新ステート割り込み(フェードアウト開始)
		sFSM.Interrupt(Scene.INTERRUPT_FADE_OUT_START);

		// True only means the fade-out started. "OnSceneFadeOut" and "OnSceneFadeIn" are passed to
		// EL_ScreenFade by name and must match those method names.
		return true;
	}

	/// <summary>
	/// 現在のシーンの親Transformを取得する.
	/// つまり生成したオブジェクトはこの上に来る.
	/// </summary>
	/// <returns></returns>
	public static Transform GetSceneRoot() {
		// Every Game.Scene value gets a root in Initialize, so this lookup holds for any defined
		// scene.
		return sSceneTransforms[GetCurrentScene()];
	}

	/// <summary>
	/// シーンメイン以下の全てのゲームオブジェクトに対してメッセージを発信する.
	/// </summary>
	/// <param name="iMessage">メッセージ名</param>
	/// <param name="iParameter">メッセージに渡す情報</param>
	public static void Broadcast(string iMessage, object iParameter) {
		GameObject aRoot  = GetSceneRoot().gameObject;
		// Reaches only objects under the current scene root. DontRequireReceiver keeps objects
		// without a handler from raising an error.
		aRoot.BroadcastMessage(iMessage, iParameter, SendMessageOptions.DontRequireReceiver);
	}
	
	//============================================================
	// GLOBAL METHODS
	//============================================================
	//============================================================
	/// <summary>
	/// 指定オブジェクトを対して「現在のシーン」を親にしてオブジェクトの複製を生成する.
	/// 親は、シーン下のさらに子供にあります.
	/// 
	/// <note>
	/// これは、シーン切り替えて破壊するために行っています
	/// </note>
	/// </summary>
	/// <typeparam name="T_TYPE">複製するオブジェクトの型</typeparam>
	/// <param name="iResource">複製するオブジェクト</param>
	/// <param name="iParent">親になるの Transform</param>
	/// <param name="iPosition">生成する位置</param>
	/// <param name="iRotation">生成する回転</param>
	/// <returns></returns>
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource) where T_TYPE : Component {
		// A null parent means the current scene root.
		return Instantiate(iResource, null);
	}
	/// <summary>
	/// 指定オブジェクトを対して「現在のシーン」を親にしてオブジェクトの複製を生成する.
	/// 親は、シーン下のさらに子供にあります.
	/// 
	/// <note>
	/// これは、シーン切り替えて破壊するために行っています
	/// </note>
	/// </summary>
	/// <typeparam name="T_TYPE">複製するオブジェクトの型</typeparam>
	/// <param name="iResource">複製するオブジェクト</param>
	/// <param name="iParent">親になるの Transform</param>
	/// <param name="iPosition">生成する位置</param>
	/// <param name="iRotation">生成する回転</param>
	/// <returns></returns>
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource, Transform iParent) where T_TYPE : Component {
		// Places the copy at its parent's origin with no rotation relative to that parent.
		return Instantiate(iResource, iParent, Vector3.zero, Quaternion.identity);
	}
	/// <summary>
	/// 指定オブジェクトを対して「現在のシーン」を親にしてオブジェクトの複製を生成する.
	/// 親は、シーン下のさらに子供にあります.
	/// 
	/// <note>
	/// これは、シーン切り替えて破壊するために行っています
	/// </note>
	/// </summary>
	/// <typeparam name="T_TYPE">複製するオブジェクトの型</typeparam>
	/// <param name="iResource">複製するオブジェクト</param>
	/// <param name="iParent">親になるの Transform</param>
	/// <param name="iPosition">生成する位置</param>
	/// <param name="iRotation">生成する回転</param>
	/// <returns></returns>
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource, Vector3 iPosition, Quaternion iRotation) where T_TYPE : Component {
		// Position and rotation are local to the current scene root.
		return Instantiate(iResource, null, iPosition, iRotation);
	}
	/// <summary>
	/// 指定オブジェクトを対して「現在のシーン」を親にしてオブジェクトの複製を生成する.
	/// 親は、シーン下のさらに子供にあります.
	/// 
	/// <note>
	/// これは、シーン切り替えて破壊するために行っています
	/// </note>
	/// </summary>
	/// <typeparam name="T_TYPE">複製するオブジェクトの型</typeparam>
	/// <param name="iResource">複製するオブジェクト</param>
	/// <param name="iParent">親になるの Transform</param>
	/// <param name="iPosition">生成する位置</param>
	/// <param name="iRotation">生成する回転</param>
	/// <returns></returns>
	public static T_TYPE Instantiate<T_TYPE>(T_TYPE iResource, Transform iParent, Vector3 iPosition, Quaternion iRotation) where T_TYPE : Component {
		// The copy is made first and reparented after.
		T_TYPE	aInstance	= (T_TYPE)GameObject.Instantiate(iResource);
		if(aInstance != null) {
			Transform	aTransform	= aInstance.GetComponent<Transform>();
			if(aTransform != null) {
				// Placing it under a scene root lets DestroyScene remove it when the scene is
				// left.
				aTransform.parent		= iParent != null ? iParent : sSceneTransforms[GetCurrentScene()];
				// Set after parenting, so these values are relative to the new parent.
				aTransform.localPosition	= iPosition;
				aTransform.localRotation	= iRotation;
			}
		}

		return aInstance;
	}

	/// <summary>
	/// シーン終了.
	/// </summary>
	public void SceneTerminate() { sFSM.ChangeState(GetRequestScene(), true); }

	/// <summary>
	/// シーン スタート！！
	/// </summary>
	public void SceneStart() { FinishLoading(); }

	/// <summary>
	/// 指定シーン下にあるオブジェクトを削除する.
	/// </summary>
	/// <param name="iScene">シーン</param>
	public IEnumerator DestroyScene(Game.Scene iScene) {
		// シーン下の全てのオブジェクトを削除する
		Transform	aTransform	= sSceneTransforms[iScene];

		// Destroy takes effect at the end of the frame, so one child is removed per frame. N
		// children take N frames.
		while(aTransform.childCount > 0) {
			// Destroying a child also destroys everything beneath it.
			GameObject.Destroy(aTransform.GetChild(0).gameObject);
			yield return null;
		}
	}
	
	//============================================================
	// EVENT LISTENERS
	//============================================================
	/// <summary>
	/// シーンフェードアウト時（＝画面が布で完全に封鎖された時）に呼ばれる.
	/// </summary>
	private void OnSceneFadeOut() {
		// シーン更新ステート割り込み(フェードアウト終了)
		sFSM.Interrupt(Scene.INTERRUPT_FADE_OUT_FINISH);

		// シーン切り替えプロセス開始
		StartLoading();
	}

	/// <summary>
	/// シーンフェードイン時（＝画面が布で完全に封鎖されていない）に呼ばれる.
	/// </summary>
	private void OnSceneFadeIn() {
		// Dialogを出す
		UI_Manager.SetQuitDialogEnable(true);

		// シーンを切り替え終る
		sIsChangeScene = false;

		// シーン更新ステート割り込み(フェードイン終了)
		sFSM.Interrupt(Scene.INTERRUPT_FADE_IN_FINISH);
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// ローディング開始処理.
	/// </summary>
	private void StartLoading() {
		// Runs as a coroutine so it can wait out fades across frames.
		StartCoroutine(StartLoadingProcess());
	}

	/// <summary>
	/// ローディング開始処理.
	/// </summary>
	private IEnumerator StartLoadingProcess() {
		// 暗転まち
		while(EL_ScreenFade.IsFading()) {
			// Waits until the fade-out has fully covered the screen.
			yield return null;
		}

		// ローディング表示
		if(sIsRenderLoading) {
			// ローディング画面表示
			UI_Manager.StartLoadingUI();

			// ローディング画面の暗転を戻す
			EL_ScreenFade.Fade(true);

			// 暗転まち
			while(EL_ScreenFade.IsFading()) {
				// The loading UI is fully shown before the scene is told to tear down.
				yield return null;
			}
		}

		// シーン割り込み
		if(sFSM.Interrupt(Scene.INTERRUPT_LOADING_START) == 0) {
			// シーン切り替え
			sFSM.ChangeState(GetRequestScene());
		}
	}

	/// <summary>
	/// ローディング終了処理.
	/// SceneManager用.
	/// </summary>
	private void FinishLoading() {
		// シーン更新ステート割り込み(ローディング終了)
		sFSM.Interrupt(Scene.INTERRUPT_LOADING_FINISH);

		// The fade-back and the loading UI removal happen over later frames.
		StartCoroutine(FinishLoadingProcess());
	}

	/// <summary>
	/// ローディング終了処理.
	/// </summary>
	/// <returns></returns>
	private IEnumerator FinishLoadingProcess() {
		// 暗転まち
		while(EL_ScreenFade.IsFading()) {
			// Waits for any fade still running before fading the loading UI out.
			yield return null;
		}

		// ローディング表示
		if(sIsRenderLoading) {
			// ローディング画面の暗転を戻す
			EL_ScreenFade.Fade(false);

			// 暗転まち
			while(EL_ScreenFade.IsFading()) {
				// The loading UI is removed only once the screen is fully covered again.
				yield return null;
			}

			// ローディング画面終了
			UI_Manager.FinishLoadingUI();
		}

		// シーン切り替え完了 フェードイン開始
		EL_ScreenFade.Fade(true, sGameObject, "OnSceneFadeIn");

		// シーン更新ステート割り込み(フェードイン開始)
		sFSM.Interrupt(Scene.INTERRUPT_FADE_IN_START);

	}
	
	//============================================================
	// INITIALIZE
	//============================================================
	protected override void Initialize() {
		sGameObject			= gameObject;
		sTransform			= transform;
		sSceneTransforms	= new Dictionary<Game.Scene, Transform>();
		sFSM				= new EL_FSM<Game.Scene, SceneManager>();
		// Starting at TITLE means RequestScene(TITLE) without reload returns false until another
		// scene has been requested.
		sRequestScene		= Game.Scene.TITLE;
		sIsChangeScene		= false;
		sIsRenderLoading	= true;

		// シーン下のオブジェクトを事前に作っておく
		foreach(Game.Scene aScene in System.Enum.GetValues(typeof(Game.Scene))) {
			// One empty child per Game.Scene, named after it, is the root that GetSceneRoot,
			// Instantiate and DestroyScene use.
			Transform aTransform = new GameObject().transform;
			aTransform.name = aScene.ToString();
			aTransform.parent = sTransform;
			aTransform.localPosition = Vector3.zero;
			aTransform.localRotation = Quaternion.identity;
			aTransform.localScale = Vector3.one;
			// Add throws on a duplicate key, so two Game.Scene members sharing one underlying
			// value would stop initialization here.
			sSceneTransforms.Add(aScene, aTransform);
		}
		
		// 初期化
		sFSM.Initialize(this);

		// ステートを登録
		sFSM.AddState(Game.Scene.TITLE,				new Scene_Title());
		// Each scene that can be requested needs a state registered here.
		sFSM.AddState(Game.Scene.CREDITS,			new Scene_Credits());
		sFSM.AddState(Game.Scene.MAIN,				new Scene_Main());
		sFSM.AddState(Game.Scene.STATUS,			new Scene_Status());
		sFSM.AddState(Game.Scene.SKILL,				new Scene_Skill());
		sFSM.AddState(Game.Scene.STAGE_SELECT,		new Scene_StageSelect());
		sFSM.AddState(Game.Scene.BATTLE,			new Scene_Battle());
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	private void Update() {
		// ステートマシン更新
		sFSM.Update();

		// UI上 エスケープ
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// In Unity the Android back button also arrives as KeyCode.Escape.
			UI_Manager.DispatchEscape();
		}
	}
}
