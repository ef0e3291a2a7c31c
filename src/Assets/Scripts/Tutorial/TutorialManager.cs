/*
 * Drives a scripted, step-by-step tutorial across the game's menus and a staged battle, as a
 * singleton whose state lives in static fields. BootTutorial picks the first unfinished tutorial
 * in a fixed order and, if the requested scene matches it, starts one Execute_ coroutine on the
 * instance. Each coroutine locks UI controls, shows numbered dialog messages, places tap, swipe,
 * pinch or move guide sprites, and waits for the player's action; it then clears sIsBoot and
 * records completion in sFlags. Messages are paced by WaitDisplayMessage, which the dialog's
 * finish callback releases, and taps by WaitFeedback, which the static Feedback call releases.
 * Initialize must run first, because it builds the flag and guide dictionaries that the other
 * methods index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static members read and write the shared static fields, while StartCoroutine is always called on
/// the instance returned by GetInstance, so every Execute_ coroutine and every wait runs on that
/// one object.
/// </summary>
public class TutorialManager : Singleton<TutorialManager> {
	#region 定数

	///<summary>
	///最初のダイアログの名前
	///</summary>
	private const string DIALOG_NAME = "Dialog_Tutorial";

	#endregion
	#region 変数

	///<summary>
	///フラグ辞書
	///達成チェック用
	///</summary>
	private static Dictionary<TutorialID, bool> sFlags;

	/// <summary>
	/// Guide objects keyed by guide name such as "Tap" or "SlideText". An entry holding null or a
	/// destroyed object is rebuilt by the next CreateGuide call, so each name maps to at most one
	/// live object, which later calls simply move.
	/// </summary>
	private static Dictionary<string, Transform> sGuides;

	///<summary>
	///ブートチェック
	///</summary>
	private static bool sIsBoot = false;

	///<summary>
	///チュートリアル名
	///</summary>
	private static string sTutorialName;

	///<summary>
	///メッセージ番号
	///</summary>
	private static int sMessageIndex = 0;

	///<summary>
	///タップ確認
	///</summary>
	private static bool sIsFeedback = false;

	///<summary>
	///ダイアログ表示
	///</summary>
	private static bool sIsMessage = false;

	#endregion

	#region フラグ操作

	///<summary>
	///チュートリアルの再有効化
	///デバッグ用
	///</summary>
	///<param name="iIs">Is.</param>
	private static bool sEnabled = false;
	/// <summary>
	/// Initialize resets sEnabled to false, so this call only takes effect if it comes after
	/// Initialize. While the flag is false, IsFinish reports every tutorial as finished and
	/// BootTutorial starts nothing.
	/// </summary>
	public static void SetEnabled(bool iIs) {
		
		sEnabled = iIs;
	}

	///<summary>
	///チュートリアルの有効判定
	///</summary>
	///<returns><c>true</c>, if enabled was ised, <c>false</c> otherwise.</returns>
	public static bool IsEnabled() {
		
		return sEnabled;
	}

	///<summary>
	///達成状況を更新
	///</summary>
	///<param name="iID">Identifier.</param>
	///<param name="iIs">If set to <c>true</c> i.</param>
	public static void SetFinish(TutorialID iID, bool iIs) {
		
		// Each Execute_ coroutine calls this with true as its last step, which moves BootTutorial
		// on to the next tutorial in its chain.
		sFlags[iID] = iIs;
	}

	///<summary>
	///達成状況を確認
	///</summary>
	///<returns><c>true</c>, if finish was ised, <c>false</c> otherwise.</returns>
	///<param name="iID">Identifier.</param>
	public static bool IsFinish(TutorialID iID) {
		
		// A disabled tutorial system reports every ID as finished, so sFlags is only read while
		// enabled. The indexer needs a key for iID, which Initialize supplies by adding every
		// TutorialID value.
		return !IsEnabled() || sFlags[iID];
	}
	
	#endregion

	#region フィードバック

	///<summary>
	///フィードバック
	///</summary>
	public static void Feedback() {
		
		// Releases the current WaitFeedback wait. WaitFeedback clears this flag when it starts, so
		// a Feedback call made before that point is discarded.
		sIsFeedback = true;
	}

	#endregion

	#region チュートリアル実行
	
	///<summary>
	///ブート
	///各チュートリアルの達成状況をチェックし
	///未達成のチュートリアルを実行する
	///</summary>
	///<returns><c>true</c>, if tutorial was booted, <c>false</c> otherwise.</returns>
	public static bool BootTutorial() {
		
		// Returns false when the system is disabled or a tutorial is already running, so nothing
		// is started twice.
		if(!IsEnabled()) {
			return false;
		}
		if(sIsBoot) {
			return false;
		}
		
		// The requested scene is read once, and each branch compares it to the single scene its
		// tutorial belongs to.
		Game.Scene aScene = SceneManager.GetRequestScene();
		TutorialManager aInstance = GetInstance();
		
		// The else chain means only the first unfinished tutorial, in the order MAIN_001,
		// STAGE_SELECT, BATTLE, MAIN_002, STATUS, MAIN_003, SKILL, MAIN_004, is ever checked.
		// Example: MAIN_001 is finished, STAGE_SELECT is not, and the scene is MAIN. The
		// STAGE_SELECT branch sees a scene mismatch, and control falls to the final return false
		// without looking at MAIN_002.
		if(!IsFinish(TutorialID.MAIN_001)) {
			if(aScene == Game.Scene.MAIN) {
				sTutorialName = "Main001";
				// Each boot restarts message numbering at 0, so that tutorial's dialog keys run
				// Tutorial_<name>_Message000, 001 and so on.
				sMessageIndex = 0;
				// Set before the coroutine starts, so any BootTutorial call made during the
				// tutorial returns false. The coroutine clears it as its last step.
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_Main001());
				return true;
			}
		}
		else {
		if(!IsFinish(TutorialID.STAGE_SELECT)) {
			if(aScene == Game.Scene.STAGE_SELECT) {
				sTutorialName = "StageSelect";
				sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_StageSelect());
				return true;
			}
		}
		else {
		if(!IsFinish(TutorialID.BATTLE)) {
			if(aScene == Game.Scene.BATTLE) {
				sTutorialName = "Battle";
				sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_Battle());
				return true;
			}
		}
		else {
		if(!IsFinish(TutorialID.MAIN_002)) {
			if(aScene == Game.Scene.MAIN) {
				sTutorialName = "Main002";
				sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_Main002());
				return true;
			}
		}
		else {
		if(!IsFinish(TutorialID.STATUS)) {
			if(aScene == Game.Scene.STATUS) {
				sTutorialName = "Status";
				sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_Status());
				return true;
			}
		}
		else {
		if(!IsFinish(TutorialID.MAIN_003)) {
			if(aScene == Game.Scene.MAIN) {
				sTutorialName = "Main003";
				sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_Main003());
				return true;
			}
		}
		else {
		if(!IsFinish(TutorialID.SKILL)) {
			if(aScene == Game.Scene.SKILL) {
				sTutorialName = "Skill";
				sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_Skill());
				return true;
			}
		}
		else {
		if(!IsFinish(TutorialID.MAIN_004)) {
			if(aScene == Game.Scene.MAIN) {
				sTutorialName = "Main004";
				sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine(aInstance.Execute_Main004());
				return true;
			}
		}}}}}}}}
		
		// Reached when every tutorial is finished, or when the first unfinished one belongs to a
		// different scene.
		return false;
	}

	///<summary>
	///コンポーネントのボタンの有効状態を制御
	///</summary>
	///<param name="iComponent">I component.</param>
	///<param name="iIs">If set to <c>true</c> i.</param>
	public static void SetButtons(Component iComponent, bool iIs) {
		
		SetButtons(iComponent.gameObject, iIs);
	}

	///<summary>
	///ゲームオブジェクトのボタンの有効状態を制御
	///</summary>
	///<param name="iObject">I object.</param>
	///<param name="iIs">If set to <c>true</c> i.</param>
	public static void SetButtons(GameObject iObject, bool iIs) {
		
		// GetComponentsInChildren includes iObject itself. Called without an includeInactive
		// argument, it skips inactive objects, so buttons under a hidden object keep their current
		// state.
		foreach(ELEZ_Button aButton in iObject.GetComponentsInChildren<ELEZ_Button>()) {
			
			aButton.SetEnable(iIs);
		}
	}

	///<summary>
	///コンポーネントのグループ内のボタンの有効状態を制御
	///</summary>
	///<param name="iComponent">I component.</param>
	///<param name="iName">I name.</param>
	///<param name="iIs">If set to <c>true</c> i.</param>
	public static void SetGroup(Component iComponent, string iName, bool iIs) {
		
		SetGroup(iComponent.gameObject, iName, iIs);
	}

	///<summary>
	///ゲームオブジェクトのグループ内のボタンの有効状態を制御
	///</summary>
	///<param name="iObject">I object.</param>
	///<param name="iName">I name.</param>
	///<param name="iIs">If set to <c>true</c> i.</param>
	public static void SetGroup(GameObject iObject, string iName, bool iIs) {
		
		// Every matching descendant, not only the first, has its buttons toggled. A name with no
		// match does nothing.
		foreach(Transform aTransform in iObject.GetComponentsInChildren<Transform>()) {
			
			if(aTransform.name == iName) {
				
				SetButtons(aTransform, iIs);
			}
		}
	}

	///<summary>
	///コンポーネント配下のトランスフォームを取得
	///</summary>
	///<returns>The transform.</returns>
	///<param name="iComponent">I component.</param>
	///<param name="iName">I name.</param>
	public static Transform GetTransform(Component iComponent, string iName) {
		
		return GetTransform(iComponent.gameObject, iName);
	}

	///<summary>
	///ゲームオブジェクト配下のトランスフォームを取得
	///</summary>
	///<returns>The transform.</returns>
	///<param name="iObject">I object.</param>
	///<param name="iName">I name.</param>
	public static Transform GetTransform(GameObject iObject, string iName) {
		
		// Returns the first Transform named iName in GetComponentsInChildren order, which starts
		// with iObject itself, or null when nothing matches.
		foreach(Transform aTransform in iObject.GetComponentsInChildren<Transform>()) {
			
			if(aTransform.name == iName) {
				
				return aTransform;
			}
		}
		
		return null;
	}

	#endregion

	#region ガイド

	//タップ
	///<summary>
	///タップガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateTapGuide(Vector3 iPosition, Vector3 iLabel) {
		
		// Builds two objects: the hand "Tap" (iType plus an empty guide suffix) at iPosition, and
		// the caption "TapText" at iPosition plus iLabel.
		CreateGuide(iPosition, "Tap", string.Empty, "Text", iLabel);
	}

	///<summary>
	///左スワイプガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateSwipeLeftGuide(Vector3 iPosition, Vector3 iLabel) {
		
		// The caption name is "SlideText" for all four swipe directions, so the swipe guides share
		// one caption object that each call moves.
		CreateGuide(iPosition, "Slide", "Left", "Text", iLabel);
	}

	///<summary>
	///右スワイプガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateSwipeRightGuide(Vector3 iPosition, Vector3 iLabel) {
		
		CreateGuide(iPosition, "Slide", "Right", "Text", iLabel);
	}

	///<summary>
	///上スワイプガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateSwipeUpGuide(Vector3 iPosition, Vector3 iLabel) {
		
		CreateGuide(iPosition, "Slide", "Up", "Text", iLabel);
	}

	///<summary>
	///下スワイプガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateSwipeDownGuide(Vector3 iPosition, Vector3 iLabel) {
		
		CreateGuide(iPosition, "Slide", "Down", "Text", iLabel);
	}

	///<summary>
	///左長押しガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateFingerLeftGuide(Vector3 iPosition, Vector3 iLabel) {
		
		// Finger, pinch and move guides have no caption, so iLabel is not used.
		CreateGuide(iPosition, "FingerLeft");
	}

	///<summary>
	///右長押しガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateFingerRightGuide(Vector3 iPosition, Vector3 iLabel) {
		
		CreateGuide(iPosition, "FingerRight");
	}

	///<summary>
	///ピンチガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreatePinchGuide(Vector3 iPosition, Vector3 iLabel) {
		
		CreateGuide(iPosition, "Pinch");
	}

	///<summary>
	///移動ガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iLabel">I label.</param>
	public static void CreateMoveGuide(Vector3 iPosition, Vector3 iLabel) {
		
		CreateGuide(iPosition, "Move");
	}

	///<summary>
	///ガイドの生成
	///</summary>
	///<param name="iPosition">I position.</param>
	///<param name="iType">I type.</param>
	///<param name="iGuide">I guide.</param>
	///<param name="iLabel">I label.</param>
	///<param name="iOffset">I offset.</param>
	private static void CreateGuide(Vector3 iPosition, string iType, string iGuide, string iLabel, Vector3 iOffset) {
		
		// Example for a left swipe: iType "Slide", iGuide "Left" and iLabel "Text" give the names
		// "SlideLeft" and "SlideText", the second placed at iPosition plus iOffset.
		CreateGuide(iPosition, iType + iGuide);
		CreateGuide(iPosition + iOffset, iType + iLabel);
	}

	private static void CreateGuide(Vector3 iPosition, string iName) {
		
		// A missing name is registered with null, so the lookup below always finds a key.
		if(!sGuides.ContainsKey(iName)) {
			
			sGuides.Add(iName, null);
		}
		
		Transform aGuide = sGuides[iName];
		
		// Unity's equality treats a destroyed object as null, so a guide destroyed by RemoveGuide
		// is rebuilt here rather than reused.
		if(aGuide == null) {
			
			string aAssetName = "UI_Tutorial_" + iName;
			
			// Tries a language-specific asset first, "UI_Tutorial_" plus the name, an underscore
			// and the Localize.GetLanguage() value. It falls back to the plain "UI_Tutorial_" plus
			// the name when CreateIfUI returns null.
			aGuide = UI_Manager.CreateIfUI<Transform>(aAssetName + "_" + Localize.GetLanguage());
			if(aGuide == null) {
				
				aGuide = UI_Manager.CreateUI<Transform>(aAssetName);
			}
			
			sGuides[iName] = aGuide;
		}
		
		// Only the position changes when an existing guide is reused, so calling a Create method
		// twice moves the guide instead of duplicating it.
		aGuide.position = iPosition;
	}

	///<summary>
	///各ガイドの削除
	///</summary>
	public static void RemoveTapGuide() {
		
		RemoveGuide("UI_Tutorial_Tap");
	}
	
	public static void RemoveSwipeLeftGuide() {
		
		RemoveGuide("UI_Tutorial_SlideLeft");
	}
	
	public static void RemoveSwipeRightGuide() {
		
		RemoveGuide("UI_Tutorial_SlideRight");
	}
	
	public static void RemoveSwipeUpGuide() {
		
		RemoveGuide("UI_Tutorial_SlideUp");
	}
	
	public static void RemoveSwipeDownGuide() {
		
		RemoveGuide("UI_Tutorial_SlideDown");
	}
	
	public static void RemoveFingerLeftGuide() {
		
		RemoveGuide("UI_Tutorial_FingerLeft");
	}
	
	public static void RemoveFingerRightGuide() {
		
		RemoveGuide("UI_Tutorial_FingerRight");
	}
	
	public static void RemovePinchGuide() {
		
		RemoveGuide("UI_Tutorial_Pinch");
	}
	
	public static void RemoveMoveGuide() {
		
		RemoveGuide("UI_Tutorial_Move");
	}
	
	///<summary>
	///ガイドの削除
	///</summary>
	///<param name="iName">I name.</param>
	private static void RemoveGuide(string iName) {
		
		// Walks every cached guide and destroys each non-null one. The dictionary keeps its keys,
		// which CreateGuide later finds holding destroyed objects and refills.
		foreach(Transform aGuide in sGuides.Values) {
			
			if(aGuide == null) {
				
				continue;
			}
			// Destroy takes effect at the end of the current frame, so the guide objects still
			// exist until then.
			Destroy(aGuide.gameObject);
		}
	}
	
	#endregion

	/// <summary>
	/// Replaces both dictionaries, so completion flags and cached guides from an earlier run are
	/// dropped. It then seeds a false flag for every TutorialID, so IsFinish and SetFinish always
	/// find their key.
	/// </summary>
	protected override void Initialize() {
		
		sEnabled = false;
		sFlags = new Dictionary<TutorialID, bool>();
		sGuides = new Dictionary<string, Transform>();
		foreach(TutorialID aTutorialID in System.Enum.GetValues(typeof(TutorialID))) {
			
			sFlags.Add(aTutorialID, false);
		}
	}

	/// <summary>
	/// Locks every main-menu control and shows two messages. It then unlocks only the Stage entry's
	/// buttons and points at its button until a Feedback call marks the tap.
	/// </summary>
	private IEnumerator Execute_Main001() {
		
		// The menu is fetched once and used directly; the first message waits 0.5 s so the lockout
		// is in place before the dialog appears.
		Menu_Main aMainMenu = UI_Manager.GetMenu<Menu_Main>("Menu_Main", false);
		aMainMenu.SetEscape(false);
		aMainMenu.SetBack(false);
		aMainMenu.SetStore(false);
		aMainMenu.SetAimMode(false);
		aMainMenu.SetMain(false);
		
		yield return new WaitForSeconds(0.5f);
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		Transform aStage = aMainMenu.GetMain("Stage");
		SetButtons(aStage, true);
		Transform aStageButton = GetTransform(aStage, "Button");
		Vector3 aGuidePosition = aStageButton.position;
		// The hand is pulled 5 units along -z from the button. The other guides in this class use
		// 10 or 50.
		aGuidePosition.z -= 5;
		// Caption offset is forward plus 80 up. Example: a button at (0, 0, 0) puts the hand at
		// (0, 0, -5) and the caption at (0, 80, -4).
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 80);
		yield return WaitFeedback();
		RemoveTapGuide();
		
		// Clearing sIsBoot before SetFinish lets the next BootTutorial call start the following
		// tutorial in the chain.
		sIsBoot = false;
		SetFinish(TutorialID.MAIN_001, true);
	}

	private IEnumerator Execute_StageSelect() {
		
		Menu_StageSelect aStageSelectMenu = UI_Manager.GetMenu<Menu_StageSelect>("Menu_StageSelect", false);
		// Waits out the menu's IsTerminate and then its IsUnlocking phase before touching any of
		// its controls.
		while(aStageSelectMenu.IsTerminate()) {
			yield return null;
		}
		while(aStageSelectMenu.IsUnlocking()) {
			yield return null;
		}
		
		aStageSelectMenu.SetEscape(false);
		aStageSelectMenu.SetBack(false);
		aStageSelectMenu.SetStore(false);
		aStageSelectMenu.SetStage(false);
		aStageSelectMenu.SetScroll(false);
		
		yield return new WaitForSeconds(0.5f);
		
		yield return WaitDisplayMessage();
		
		aStageSelectMenu.SetScroll(true);
		Transform aLocked = aStageSelectMenu.Locked.transform;
		Vector3 aGuidePosition = aLocked.position;
		aGuidePosition.z -= 10;
		CreateSwipeLeftGuide(aGuidePosition, Vector3.forward + Vector3.up * 120);
		
		Stage[] aStages = Stages.GetStages();
		// Waits until the player scrolls the selection off the first stage returned by
		// Stages.GetStages().
		while(aStageSelectMenu.GetSelectedStage() == aStages[0]) {
			yield return null;
		}
		
		RemoveSwipeLeftGuide();
		
		yield return new WaitForSeconds(1);
		
		aStageSelectMenu.SetScroll(false);
		
		yield return WaitDisplayMessage();
		
		// Both branches use the same number of message keys. The scroll-back branch shows one
		// extra message, and SkipMessage advances the index by one instead, so the next message
		// has the same key either way.
		if(aStageSelectMenu.GetSelectedStage() != aStages[0]) {
			yield return WaitDisplayMessage();
			
			aStageSelectMenu.SetScroll(true);
			CreateSwipeRightGuide(aGuidePosition, Vector3.forward + Vector3.up * 120);
			while(aStageSelectMenu.GetSelectedStage() != aStages[0]) {
				yield return null;
			}
			
			// Selects stage 0 explicitly once the player has scrolled back to it.
			aStageSelectMenu.SetSelectedStage(aStages[0]);
			
			RemoveSwipeRightGuide();
			aStageSelectMenu.SetScroll(false);
			
			yield return new WaitForSeconds(1);
		}
		else {
			
			SkipMessage();
		}
		
		yield return WaitDisplayMessage();
		
		aStageSelectMenu.SetStage(true);
		// Recomputed from aLocked because the earlier value was offset for the swipe guide. The
		// hand now sits 64 above the locked marker, with its caption 64 above the hand.
		aGuidePosition = aLocked.position;
		aGuidePosition.y += 64;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 64);
		yield return WaitFeedback();
		RemoveTapGuide();
		
		aStageSelectMenu.SetStage(false);
		
		// The level-select steps repeat the stage-select pattern: wait for the menu, lock it,
		// guide a left swipe, guide a swipe back if needed, then guide a tap.
		Menu_LevelSelect aLevelSelectMenu = UI_Manager.GetMenu<Menu_LevelSelect>("Menu_LevelSelect", false);
		while(aLevelSelectMenu.IsTerminate()) {
			yield return null;
		}
		
		aLevelSelectMenu.SetEscape(false);
		aLevelSelectMenu.SetLevel(false);
		aLevelSelectMenu.SetScroll(false);
		
		yield return WaitDisplayMessage();
		
		aLevelSelectMenu.SetScroll(true);
		Transform aSelectCursor = aLevelSelectMenu.SelectCursor;
		aGuidePosition = aSelectCursor.position;
		aGuidePosition.y -= 64;
		aGuidePosition.z -= 10;
		CreateSwipeLeftGuide(aGuidePosition, Vector3.forward + Vector3.up * 120);
		
		// Levels come from the stage that is now selected, which the steps above have set back to
		// stage 0.
		Stage.Level[] aLevels = aStageSelectMenu.GetSelectedStage().Levels;
		while(aLevelSelectMenu.GetSelectedLevel() == aLevels[0]) {
			yield return null;
		}
		
		RemoveSwipeLeftGuide();
		
		yield return new WaitForSeconds(1);
		
		aLevelSelectMenu.SetScroll(false);

		yield return WaitDisplayMessage();
		
		if(aLevelSelectMenu.GetSelectedLevel() != aLevels[0]) {
			yield return WaitDisplayMessage();
			
			aLevelSelectMenu.SetScroll(true);
			CreateSwipeRightGuide(aGuidePosition, Vector3.forward + Vector3.up * 120);
			while(aLevelSelectMenu.GetSelectedLevel() != aLevels[0]) {
				yield return null;
			}
			
			aLevelSelectMenu.SetSelectedLevel(aLevels[0]);
			
			RemoveSwipeRightGuide();
			aLevelSelectMenu.SetScroll(false);
			
			yield return new WaitForSeconds(1);
		}
		else {
			
			SkipMessage();
		}
		
		yield return WaitDisplayMessage();
		
		aLevelSelectMenu.SetLevel(true);
		aGuidePosition = aSelectCursor.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 64);
		yield return WaitFeedback();
		RemoveTapGuide();
		
		aLevelSelectMenu.SetLevel(false);
		
		Menu_ItemSelect aItemSelectMenu = UI_Manager.GetMenu<Menu_ItemSelect>("Menu_ItemSelect", false);
		while(aItemSelectMenu.IsTerminate()) {
			yield return null;
		}
		
		aItemSelectMenu.SetEscape(false);
		aItemSelectMenu.SetPorsion(false);
		aItemSelectMenu.SetBattleStart(false);
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		// Grants one of potion 1 and refreshes the menu so the player has something to select.
		// This step ends on IsSelected rather than on Feedback.
		Porsions.GetPorsion(1).AddPossessCount(1);
		aItemSelectMenu.UpdateStatus();
		UI_Porsion aPorsionUI = aItemSelectMenu.GetPorsion(1);
		SetButtons(aPorsionUI, true);
		aGuidePosition = aPorsionUI.transform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 64);
		while(!aPorsionUI.IsSelected()) {
			yield return null;
		}
		RemoveTapGuide();
		SetButtons(aPorsionUI, false);
		
		yield return new WaitForSeconds(0.5f);

		yield return WaitDisplayMessage();
		
		aItemSelectMenu.SetBattleStart(true);
		Transform aBattleStart = aItemSelectMenu.BattleStart.transform;
		aGuidePosition = aBattleStart.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 64);
		yield return WaitFeedback();
		RemoveTapGuide();

		sIsBoot = false;
		SetFinish(TutorialID.STAGE_SELECT, true);
	}

	private IEnumerator Execute_Battle() {
		
		// Locks every battle control, including both skill slots (index 0 and 1) and both sticks.
		Menu_Battle aBattleMenu = BattleManager.GetBattleMenu();
		aBattleMenu.SetEscape(false);
		aBattleMenu.SetPause(false);
		aBattleMenu.SetEnemyCount(false);
		aBattleMenu.SetAttack(false);
		aBattleMenu.SetSkill(0, false);
		aBattleMenu.SetSkill(1, false);
		aBattleMenu.SetAttackStick(false);
		aBattleMenu.SetMoveStick(false);
		
		WaveController aWave = BattleManager.GetWaveController();
		// Wave spawning is stopped, the player cannot die and the dog's AI is off, so only the
		// enemies this coroutine spawns take part.
		aWave.SetStop(true);
		
		PlayerController aPlayer = BattleManager.GetPlayer();
		aPlayer.SetUndead(true);
		
		DogController aDog = BattleManager.GetDog();
		aDog.GetUnit().SetAI(false);
		
		// Waits while BattleManager still returns a battle-start object.
		while(BattleManager.GetBattleStart() != null) {
			yield return null;
		}
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		CreateMoveGuide(Vector3.back * 200, Vector3.forward);
		yield return new WaitForSeconds(0.2f);
		// Any touch ends the move-guide step. The 0.2 s waits before and after keep the guide
		// visible briefly.
		while(EL_InputManager.GetTouchCount() == 0) {
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		RemoveMoveGuide();
		
		yield return WaitDisplayMessage();
		
		BattleManager.SetBattle(true);
		aBattleMenu.SetMoveStick(true);
		
		Vector3 aGuidePosition = aBattleMenu.MoveStick.transform.position;
		aGuidePosition.x += 64;
		aGuidePosition.z -= 10;
		CreateFingerLeftGuide(aGuidePosition, Vector3.forward);
		
		Transform aPlayerTransform = aPlayer.GetTransform();
		Vector3 aPosition = aPlayerTransform.position;
		// A threshold of 0.25 on sqrMagnitude means the player must move 0.5 units from where they
		// stood before the guide goes away.
		while((aPlayerTransform.position - aPosition).sqrMagnitude < 0.25f) {
			yield return null;
		}
		
		RemoveFingerLeftGuide();
		
		yield return new WaitForSeconds(5);
		aBattleMenu.SetMoveStick(false);
		BattleManager.SetBattle(false);
		
		yield return WaitDisplayMessage();

		yield return WaitDisplayMessage();
		
		aPlayer.SetMoveControl(false);
		BattleManager.SetBattle(true);
		yield return new WaitForSeconds(0.1f);
		// A temporary NavMeshAgent sized from the player walks them back to the map start
		// position. angularSpeed 1080 is degrees per second, three full turns. Move control is off
		// during the walk and is restored only after the agent is destroyed.
		NavMeshAgent aAgent = aPlayer.gameObject.AddComponent<NavMeshAgent>();
		Vector3 aDestination = MapManager.GetStartPosition();
		aAgent.radius = aPlayer.GetSize();
		aAgent.height = aPlayer.GetHeight();
		aAgent.speed = aPlayer.GetUnit().GetSpeed();
		aAgent.angularSpeed = 1080;
		aAgent.SetDestination(aDestination);
		// The walk stops once the player is within 0.5 units of the start (0.25 squared).
		while((aDestination - aPlayerTransform.position).sqrMagnitude > 0.25f) {
			yield return null;
		}
		Destroy(aAgent);
		aPlayer.SetDirection(aPlayerTransform.forward);
		aPlayer.SetMoveControl(true);
		// Waits for the dog to return to IDLE before pausing the battle.
		while(!aDog.GetUnit().IsState(UnitState.IDLE)) {
			yield return null;
		}
		BattleManager.SetBattle(false);

		// The enemy spawns 6 units forward and 4 left of the player and walks toward the map
		// start, where the player now stands.
		Vector3 aEnemyPosition = aPlayerTransform.position + Vector3.forward * 6 + Vector3.left * 4;
		EnemyManager aManager = BattleManager.GetEnemyManager();
		EnemyController aEnemy = aManager.CreateEnemy(1, false, aEnemyPosition);
		aEnemy.GetUnit().SetCustom(true);
		aEnemy.GetUnit().SetCustomSoul(10);
		aEnemy.GetUnit().SetCustomItem(0);
		aEnemy.GetUnit().SetAI(false);
		
		aAgent = aEnemy.GetAgent();
		aAgent.enabled = true;
		aAgent.SetDestination(aDestination);
		aEnemy.SetMoveControl(false);
		aEnemy.GetUnit().ChangeState(UnitState.RUN, true);

		Transform aEnemyTransform = aEnemy.GetTransform();
		Vector3 aToPlayer = aPlayerTransform.position - aEnemyTransform.position;
		// Stops the enemy within 2 units of the player (sqrMagnitude 4), then hands it back its
		// own movement in IDLE, with AI still off.
		while(aToPlayer.sqrMagnitude > 4) {
			yield return null;
			aToPlayer = aPlayerTransform.position - aEnemyTransform.position;
		}
		aAgent.enabled = false;
		aEnemy.SetDirection(aEnemyTransform.forward);
		aEnemy.SetMoveControl(true);
		aEnemy.GetUnit().ChangeState(UnitState.IDLE, true);
		
		yield return WaitDisplayMessage();
		
		BattleManager.SetBattle(true);
		aBattleMenu.SetAttack(true);
		aGuidePosition = aBattleMenu.Attack.transform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 64);
		// The tap guide stays until this enemy's unit reports dead, however many taps that takes.
		while(!aEnemy.GetUnit().IsDead()) {
			yield return null;
		}
		RemoveTapGuide();
		BattleManager.SetBattle(false);
		aBattleMenu.SetAttack(false);
		
		yield return new WaitForSeconds(2);
		
		yield return WaitDisplayMessage();
		
		yield return new WaitForSeconds(0.2f);
		
		aEnemy = aManager.CreateEnemy(4, false, aEnemyPosition);
		aEnemy.GetUnit().SetCustom(true);
		aEnemy.GetUnit().SetCustomSoul(10);
		aEnemy.GetUnit().SetCustomItem(1);
		aEnemy.GetUnit().SetAI(false);
		
		aAgent = aEnemy.GetAgent();
		aAgent.enabled = true;
		aAgent.SetDestination(aDestination);
		aEnemy.SetMoveControl(false);
		aEnemy.GetUnit().ChangeState(UnitState.RUN, true);
		
		aEnemyTransform = aEnemy.GetTransform();
		aToPlayer = aPlayerTransform.position - aEnemyTransform.position;
		while(aToPlayer.sqrMagnitude > 4) {
			yield return null;
			aToPlayer = aPlayerTransform.position - aEnemyTransform.position;
		}
		aAgent.enabled = false;
		aEnemy.SetDirection(aEnemyTransform.forward);
		aEnemy.SetMoveControl(true);
		aEnemy.GetUnit().ChangeState(UnitState.IDLE, true);
		
		yield return WaitDisplayMessage();
		
		aEnemy.GetUnit().SetAI(true);
		BattleManager.SetBattle(true);
		// With its AI on, the enemy attacks the undead player until HP falls to 90% of max.
		// Example: max HP 200 gives a threshold of 180, and the loop ends once HP is 180 or less.
		float aTargetHP = aPlayer.GetUnit().GetMaxHP() * 0.9f;
		while(aPlayer.GetUnit().GetHP() > aTargetHP) {
			yield return null;
		}
		BattleManager.SetBattle(false);
		aEnemy.GetUnit().SetAI(false);

		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		BattleManager.SetBattle(true);
		aBattleMenu.SetAttack(true);
		aGuidePosition = aBattleMenu.Attack.transform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 64);
		while(!aEnemy.GetUnit().IsDead()) {
			yield return null;
		}
		RemoveTapGuide();
		aBattleMenu.SetAttack(false);
		BattleManager.SetBattle(false);
		
		yield return new WaitForSeconds(2);
		
		yield return WaitDisplayMessage();

		yield return WaitDisplayMessage();

		BattleManager.SetBattle(true);
		aBattleMenu.SetAttack(true);
		aBattleMenu.SetMoveStick(true);
		// Unity's overloaded null check makes aItem compare equal to null after its object is
		// destroyed, so the loop ends when the item disappears. If no ItemController exists, the
		// loop is skipped.
		ItemController aItem = FindObjectOfType(typeof(ItemController)) as ItemController;
		while(aItem != null) {
			yield return null;
		}
		aBattleMenu.SetMoveStick(false);
		aBattleMenu.SetAttack(false);
		BattleManager.SetBattle(false);
		
		yield return WaitDisplayMessage();
		
		Vector3[] aEnemyPositions = new Vector3[3];
		EnemyController[] aEnemies = new EnemyController[aEnemyPositions.Length];
		// Three enemies spawn 6 units forward and 2, 4 and 0 units left of the player.
		aEnemyPositions[0] = aPlayerTransform.position + Vector3.forward * 6 + Vector3.left * 2;
		aEnemyPositions[1] = aPlayerTransform.position + Vector3.forward * 6 + Vector3.left * 4;
		aEnemyPositions[2] = aPlayerTransform.position + Vector3.forward * 6 + Vector3.left * 0;
		for(int aIndex = 0; aIndex < aEnemyPositions.Length; aIndex++) {
			aEnemies[aIndex] = aManager.CreateEnemy(1, false, aEnemyPositions[aIndex]);
			aEnemies[aIndex].GetUnit().SetCustom(true);
			aEnemies[aIndex].GetUnit().SetCustomSoul(10);
			aEnemies[aIndex].GetUnit().SetCustomItem(0);
			aEnemies[aIndex].GetUnit().SetAI(false);
			
			aAgent = aEnemies[aIndex].GetAgent();
			aAgent.enabled = true;
			aAgent.SetDestination(aDestination);
			aEnemies[aIndex].SetMoveControl(false);
			aEnemies[aIndex].GetUnit().ChangeState(UnitState.RUN, true);
		}

		// Only the first enemy's distance is tracked. When it comes within 2 units, all three are
		// stopped and turned to the first enemy's forward direction.
		aEnemyTransform = aEnemies[0].GetTransform();
		aToPlayer = aPlayerTransform.position - aEnemyTransform.position;
		while(aToPlayer.sqrMagnitude > 4) {
			yield return null;
			aToPlayer = aPlayerTransform.position - aEnemyTransform.position;
		}
		for(int aIndex = 0; aIndex < aEnemyPositions.Length; aIndex++) {
			aAgent = aEnemies[aIndex].GetAgent();
			aAgent.enabled = false;
			aEnemies[aIndex].SetDirection(aEnemyTransform.forward);
			aEnemies[aIndex].SetMoveControl(true);
			aEnemies[aIndex].GetUnit().ChangeState(UnitState.IDLE, true);
		}
		
		yield return WaitDisplayMessage();
		
		aBattleMenu.SetAttack(true);
		aBattleMenu.SetAttackStick(true);
		aBattleMenu.SetMoveStick(true);
		aDog.GetUnit().SetAI(true);
		for(int aIndex = 0; aIndex < aEnemyPositions.Length; aIndex++) {
			aEnemies[aIndex].GetUnit().SetAI(true);
		}
		BattleManager.SetBattle(true);
		// Ends when each enemy entry is null, has no unit, or is dead. The first live enemy found
		// breaks the scan, and the check repeats next frame.
		while(true) {
			
			bool aIsFinish = true;
			foreach(EnemyController aEnemyOne in aEnemies) {
				
				if(aEnemyOne == null) {
					
					continue;
				}
				
				if(aEnemyOne.GetUnit() == null) {
					
					continue;
				}
				
				if(aEnemyOne.GetUnit().IsDead()) {
					
					continue;
				}
				
				aIsFinish = false;
				break;
			}

			if(aIsFinish) {
				
				break;
			}
			yield return null;
		}
		
		// Adds drop item 1 five times and item 2 once to the result before the battle menu is
		// refreshed.
		BattleManager.Victory();
		BattleResult aResult = BattleManager.GetResult();
		for(int aIndex = 0; aIndex < 5; aIndex++) {
			aResult.AddDropItemID(1);
		}
		for(int aIndex = 0; aIndex < 1; aIndex++) {
			aResult.AddDropItemID(2);
		}
		aBattleMenu.UpdateStatus();
		
		Menu_ResultVictory aResultMenu = UI_Manager.GetMenu<Menu_ResultVictory>("Menu_ResultVictory", false);
		// Polls each frame until the victory menu exists, then waits for its IsTerminate phase to
		// end.
		while(aResultMenu == null) {
			aResultMenu = UI_Manager.GetMenu<Menu_ResultVictory>("Menu_ResultVictory", false);
			yield return null;
		}
		while(aResultMenu.IsTerminate()) {
			yield return null;
		}

		// Escape and continue are turned off both before the animation wait and again after it.
		aResultMenu.SetEscape(false);
		aResultMenu.SetContinue(false);
		while(aResultMenu.IsAnimation()) {
			yield return null;
		}
		
		aResultMenu.SetEscape(false);
		aResultMenu.SetContinue(false);
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();

		aResultMenu.SetEscape(true);
		aResultMenu.SetContinue(true);
		aGuidePosition = aResultMenu.AnimContinue.transform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 48);
		
		// The tutorial only ends once the requested scene is no longer BATTLE.
		while(SceneManager.GetRequestScene() == Game.Scene.BATTLE) {
			yield return null;
		}
		
		RemoveTapGuide();
		
		// The clear rank is set to NONE after the scene request has left BATTLE.
		BattleManager.GetResult().SetClearRank(ClearRank.NONE);
		sIsBoot = false;
		SetFinish(TutorialID.BATTLE, true);
	}

	private IEnumerator Execute_Main002() {
		
		// Same lockout as Main001, then the guide points at the Status entry's button.
		Menu_Main aMainMenu = UI_Manager.GetMenu<Menu_Main>("Menu_Main", false);
		aMainMenu.SetEscape(false);
		aMainMenu.SetBack(false);
		aMainMenu.SetStore(false);
		aMainMenu.SetAimMode(false);
		aMainMenu.SetMain(false);
		
		yield return new WaitForSeconds(0.5f);
		
		yield return WaitDisplayMessage();

		Transform aStatus = aMainMenu.GetMain("Status");
		SetButtons(aStatus, true);
		Transform aStatusButton = GetTransform(aStatus, "Button");
		Vector3 aGuidePosition = aStatusButton.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 48);
		yield return WaitFeedback();
		RemoveTapGuide();
		
		sIsBoot = false;
		SetFinish(TutorialID.MAIN_002, true);
	}

	private IEnumerator Execute_Status() {
		
		// Locks all status controls. Each later step unlocks one control, waits for its effect,
		// and locks the list again.
		Menu_Status aStatusMenu = UI_Manager.GetMenu<Menu_Status>("Menu_Status", false);
		aStatusMenu.SetEscape(false);
		aStatusMenu.SetBack(false);
		aStatusMenu.SetStore(false);
		aStatusMenu.SetTab(false);
		aStatusMenu.SetSell(false);
		aStatusMenu.SetList(false);
		aStatusMenu.SetScroll(false);
		
		yield return new WaitForSeconds(0.5f);
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();

		Menu_Status.Tab aTargetTab = Menu_Status.Tab.ROBE;
		UI_BuildTab aTabUI = aStatusMenu.GetTab(aTargetTab);
		SetButtons(aTabUI, true);
		Vector3 aGuidePosition = aTabUI.transform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 32);
		// Waits on the selected tab rather than on Feedback, so any way of reaching ROBE ends the
		// step.
		while(aStatusMenu.GetSelectedTab() != aTargetTab) {
			yield return null;
		}
		RemoveTapGuide();
		aStatusMenu.SetTab(false);
		aStatusMenu.SetList(false);

		yield return WaitDisplayMessage();
		
		aStatusMenu.SetScroll(true);
		Transform aItemList = aStatusMenu.ItemList.transform;
		aGuidePosition = aItemList.position;
		// y is set to 0 rather than offset, so the swipe guide uses the list's x and z with y at
		// zero.
		aGuidePosition.y = 0;
		aGuidePosition.z -= 10;
		CreateSwipeUpGuide(aGuidePosition, Vector3.forward);
		Robe[] aRobes = Robes.GetRobes();
		// Waits until the selection leaves the first robe. The branch below steers it to the
		// second robe if the player scrolled further.
		while(aStatusMenu.GetSelectedItem().GetID() == aRobes[0].ID) {
			yield return null;
		}
		RemoveSwipeUpGuide();
		yield return new WaitForSeconds(1);
		
		aStatusMenu.SetScroll(false);
		
		yield return WaitDisplayMessage();
		
		// Same message-key balance as the stage-select steps: one extra message in this branch,
		// SkipMessage otherwise.
		if(aStatusMenu.GetSelectedItem().GetID() != aRobes[1].ID) {
			yield return WaitDisplayMessage();
			
			aStatusMenu.SetScroll(true);
			CreateSwipeDownGuide(aGuidePosition, Vector3.forward);
			while(aStatusMenu.GetSelectedItem().GetID() != aRobes[1].ID) {
				yield return null;
			}
			RemoveSwipeDownGuide();
			aStatusMenu.SetScroll(false);
			yield return null;
			
			// After one frame, selects list index 1 directly.
			aStatusMenu.SetSelectedItem(1);
			
			yield return new WaitForSeconds(1);
		}
		else {
			
			SkipMessage();
		}
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		UI_Equip aEquipUI = aStatusMenu.GetSelectedEquip();
		// Finds the Material child inside the equip entry's Create child.
		Transform aEquipCreate = GetTransform(GetTransform(aEquipUI, "Create"), "Material");
		SetButtons(aEquipCreate, true);
		aGuidePosition = aEquipCreate.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 24);
		yield return WaitFeedback();
		RemoveTapGuide();
		aStatusMenu.SetList(false);
		// After the first tap, a second Feedback is awaited with no guide shown, before the next
		// message.
		yield return WaitFeedback();
		
		yield return WaitDisplayMessage();

		Transform aEquipEquip = GetTransform(aEquipUI, "Equip");
		SetButtons(aEquipEquip, true);
		aGuidePosition = aEquipEquip.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 24);
		yield return WaitFeedback();
		RemoveTapGuide();
		aStatusMenu.SetList(false);
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		aStatusMenu.SetSell(true);
		aGuidePosition = aStatusMenu.Sell.transform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		// Here the caption is placed 80 below the hand (Vector3.down).
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.down * 80);
		// The wait ends when the selected tab becomes ITEM.
		while(aStatusMenu.GetSelectedTab() != Menu_Status.Tab.ITEM) {
			yield return null;
		}
		RemoveTapGuide();
		aStatusMenu.SetSell(false);
		aStatusMenu.SetList(false);
		
		yield return new WaitForSeconds(0.5f);
		yield return WaitDisplayMessage();

		aStatusMenu.SetScroll(true);
		aGuidePosition = aItemList.position;
		aGuidePosition.y = 0;
		aGuidePosition.z -= 10;
		CreateSwipeUpGuide(aGuidePosition, Vector3.forward);

		Item[] aItems = Items.GetItems();
		// Waits until the selected item's ID matches the second entry of Items.GetItems().
		while(aStatusMenu.GetSelectedItem().GetID() != aItems[1].ID) {
			yield return null;
		}
		RemoveSwipeUpGuide();
		aStatusMenu.SetScroll(false);
		yield return null;
		
		aStatusMenu.SetSelectedItem(1);

		yield return new WaitForSeconds(0.5f);
		yield return WaitDisplayMessage();

		UI_Material aMaterialUI = aStatusMenu.GetSelectedMaterial();
		Transform aMaterialAdd = GetTransform(aMaterialUI, "Add");
		SetButtons(aMaterialAdd, true);
		aGuidePosition = aMaterialAdd.position;
		aGuidePosition.y += 24;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 24);
		// Waits until the material count is exactly 1.
		while(aMaterialUI.GetCount() != 1) {
			yield return null;
		}
		RemoveTapGuide();
		aStatusMenu.SetList(false);

		yield return new WaitForSeconds(0.5f);
		yield return WaitDisplayMessage();

		Transform aMaterialSell = GetTransform(aMaterialUI, "Sell");
		SetButtons(aMaterialSell, true);
		aGuidePosition = aMaterialSell.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 24);
		yield return WaitFeedback();
		RemoveTapGuide();
		aStatusMenu.SetList(false);
		
		yield return new WaitForSeconds(0.5f);
		yield return WaitDisplayMessage();

		yield return WaitDisplayMessage();
		
		aStatusMenu.SetEscape(true);
		aStatusMenu.SetBack(true);
		aGuidePosition = aStatusMenu.Back.transform.position;
		aGuidePosition.y += 24;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.down * 80);
		yield return WaitFeedback();
		RemoveTapGuide();
		
		sIsBoot = false;
		SetFinish(TutorialID.STATUS, true);
	}

	private IEnumerator Execute_Main003() {
		
		Menu_Main aMainMenu = UI_Manager.GetMenu<Menu_Main>("Menu_Main", false);
		aMainMenu.SetEscape(false);
		aMainMenu.SetBack(false);
		aMainMenu.SetStore(false);
		aMainMenu.SetAimMode(false);
		aMainMenu.SetMain(false);
		
		yield return new WaitForSeconds(0.5f);
		
		yield return WaitDisplayMessage();
		
		Transform aSkill = aMainMenu.GetMain("Skill");
		SetButtons(aSkill, true);
		Transform aSkillButton = GetTransform(aSkill, "Button");
		Vector3 aGuidePosition = aSkillButton.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 48);
		yield return WaitFeedback();
		RemoveTapGuide();
		
		sIsBoot = false;
		SetFinish(TutorialID.MAIN_003, true);
	}

	private IEnumerator Execute_Skill() {
		
		// Gives the player 500 soul before the skill menu is locked down.
		Player.GetMyself().AddSoul(500);

		Menu_Skill aSkillMenu = UI_Manager.GetMenu<Menu_Skill>("Menu_Skill", false);
		aSkillMenu.SetEscape(false);
		aSkillMenu.SetBack(false);
		aSkillMenu.SetStore(false);
		aSkillMenu.SetSlots(false);
		aSkillMenu.SetUnlock(false);
		
		UI_SkillTree aSkillTree = aSkillMenu.SkillTreeUI;
		aSkillTree.SetPinch(false);
		aSkillTree.SetScroll(false);
		SetButtons(aSkillTree, false);
		
		// The starting zoom and scroll are saved so MoveTree can return the tree to them after the
		// player has scrolled and pinched.
		float aDefaultScale = aSkillTree.GetScale();
		Vector2 aDefaultScroll = aSkillTree.GetScroll();
		
		yield return new WaitForSeconds(0.5f);

		yield return WaitDisplayMessage();

		Vector3 aGuidePosition = aSkillMenu.transform.position;
		aGuidePosition.x += 80;
		aGuidePosition.z -= 50;
		CreateFingerLeftGuide(aGuidePosition, Vector3.forward + Vector3.up * 80);
		// The finger guide is shown for a fixed 2 seconds and needs no input.
		yield return new WaitForSeconds(2);
		RemoveFingerLeftGuide();

		yield return WaitDisplayMessage();
		
		aSkillTree.SetScroll(true);
		aGuidePosition = aSkillMenu.transform.position;
		aGuidePosition.y -= 32;
		aGuidePosition.z -= 50;
		CreateSwipeLeftGuide(aGuidePosition, Vector3.forward + Vector3.up * 80);
		Vector2 aScroll = aSkillTree.GetScrollValue();
		// Waits until the scroll value differs from its value when the guide appeared. Unity's
		// Vector2 == is approximate, so tiny changes do not count.
		while(aScroll == aSkillTree.GetScrollValue()) {
			yield return null;
		}
		RemoveSwipeLeftGuide();
		yield return new WaitForSeconds(3);
		aSkillTree.SetScroll(false);
		
		yield return WaitDisplayMessage();
		
		aSkillTree.SetPinch(true);
		CreatePinchGuide(aGuidePosition, Vector3.forward + Vector3.up * 80);
		float aScale = aSkillTree.GetScale();
		// Float equality is used here, so any change in scale ends the wait.
		while(aScale == aSkillTree.GetScale()) {
			yield return null;
		}
		RemovePinchGuide();
		yield return new WaitForSeconds(3);
		aSkillTree.SetPinch(false);
		
		yield return WaitDisplayMessage();
		
		// The value from MoveTree is yielded, so the coroutine continues when it completes.
		yield return aSkillTree.MoveTree(aDefaultScroll, aDefaultScale, 1);
		
		yield return WaitDisplayMessage();
		
		// Targets the first skill from Skills.GetSkills(). The tap wait ends when the menu's
		// selected skill is that same object.
		Skill aSkill = Skills.GetSkills()[0];
		Transform aSkillTransform = aSkillTree.GetSkill(aSkill.ID);
		SetButtons(aSkillTransform, true);
		aGuidePosition = aSkillTransform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.down * 80);
		while(aSkillMenu.GetSelectedSkill() != aSkill) {
			yield return null;
		}
		RemoveTapGuide();
		SetButtons(aSkillTree, false);
		// After the selection, waits for any automatic tree movement to stop before the next
		// message.
		while(aSkillTree.IsAutoMove()) {
			yield return null;
		}
		
		yield return WaitDisplayMessage();
		
		aSkillMenu.SetUnlock(true);
		aGuidePosition = aSkillMenu.Unlock.transform.position;
		aGuidePosition.y += 32;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.up * 48);
		// Ends once the skill's level is no longer 0.
		while(aSkill.GetLevel() == 0) {
			yield return null;
		}
		RemoveTapGuide();
		aSkillMenu.SetUnlock(false);

		yield return new WaitForSeconds(1);
		
		yield return WaitDisplayMessage();

		yield return WaitDisplayMessage();

		yield return WaitDisplayMessage();

		yield return WaitDisplayMessage();
		
		aSkillMenu.SetEscape(true);
		aSkillMenu.SetBack(true);
		aGuidePosition = aSkillMenu.Back.transform.position;
		aGuidePosition.y += 24;
		aGuidePosition.z -= 10;
		CreateTapGuide(aGuidePosition, Vector3.forward + Vector3.down * 80);
		yield return WaitFeedback();
		RemoveTapGuide();
		
		sIsBoot = false;
		SetFinish(TutorialID.SKILL, true);
	}

	private IEnumerator Execute_Main004() {
		
		// Same lockout as the other main-menu tutorials. This one unlocks everything again at its
		// end.
		Menu_Main aMainMenu = UI_Manager.GetMenu<Menu_Main>("Menu_Main", false);
		aMainMenu.SetEscape(false);
		aMainMenu.SetBack(false);
		aMainMenu.SetStore(false);
		aMainMenu.SetAimMode(false);
		aMainMenu.SetMain(false);
		
		yield return new WaitForSeconds(0.5f);

		yield return WaitDisplayMessage();
		
		yield return WaitDisplayMessage();
		
		// Gives 5 each of items 3, 4 and 5.
		int[] aPresentIDs = new int[3];
		aPresentIDs[0] = 3;
		aPresentIDs[1] = 4;
		aPresentIDs[2] = 5;
		foreach(int aPresentID in aPresentIDs) {
			Items.GetItem(aPresentID).AddPossessCount(5);
		}
		
		yield return WaitDisplayMessage();
		
		// Restores every main-menu control that was locked at the start.
		aMainMenu.SetEscape(true);
		aMainMenu.SetBack(true);
		aMainMenu.SetStore(true);
		aMainMenu.SetAimMode(true);
		aMainMenu.SetMain(true);
		
		sIsBoot = false;
		SetFinish(TutorialID.MAIN_004, true);
		// FIRST is marked together with MAIN_004, the last tutorial in BootTutorial's chain.
		SetFinish(TutorialID.FIRST, true);
		// ResolutionAdjustment runs only when BootDailyBonusMenu returns true.
		if(DailyBonuses.BootDailyBonusMenu(aMainMenu.gameObject)) {
			UI_Manager.ResolutionAdjustment();
		}
	}

	///<summary>
	///タップ確認
	///</summary>
	///<returns>The feedback.</returns>
	private YieldInstruction WaitFeedback() {
		
		// The reset before the wait starts is what discards earlier Feedback calls. The returned
		// Coroutine lets callers yield until the tap.
		sIsFeedback = false;

		return StartCoroutine(WaitFeedbackProcess());
	}

	private IEnumerator WaitFeedbackProcess() {
		
		// The first frame is always waited out, so the wait lasts at least one frame even if
		// Feedback is called at once.
		yield return null;
		while(!sIsFeedback) {
			
			yield return null;
		}
	}

	#region ダイアログ表示

	private YieldInstruction WaitDisplayMessage() {

		// Set before the coroutine starts. Only OnDialogFinish clears it.
		sIsMessage = true;

		return StartCoroutine(DisplayMessageProcess());
	}

	private IEnumerator DisplayMessageProcess() {
		
		yield return new WaitForSeconds(0.2f);
		
		TutorialManager aInstance = GetInstance();
		// Post-increment uses the current index, then advances it. Example: sTutorialName "Battle"
		// with index 7 gives "Tutorial_Battle_Message007" and leaves 8, since {1:000} pads the
		// number to three digits.
		string aStringID = string.Format("Tutorial_{0}_Message{1:000}", sTutorialName, sMessageIndex++);

		// The dialog is booted with this instance's GameObject and the text looked up by the key.
		UI_Manager.BootTutorialDialog(aInstance.gameObject, GameStrings.GetString(aStringID));
		
		// One frame passes before the flag is polled.
		yield return null;
		
		while(sIsMessage) {
			
			yield return null;
		}
	}

	///<summary>
	///メッセージのスキップ
	///</summary>
	private void SkipMessage() {
		
		// Advances the message key without showing a dialog, keeping later keys aligned when a
		// branch shows one message fewer.
		sMessageIndex++;
	}

	private void OnDialogFinish(ELEZ_Dialog iDialog) {
		
		// Only the dialog named DIALOG_NAME releases the message wait. Other dialogs finishing
		// leave sIsMessage set.
		if(iDialog.name == DIALOG_NAME) {
			
			sIsMessage = false;
		}
	}

	#endregion
}
