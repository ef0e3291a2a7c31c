/*
 * Runs the stage-select screen. It fills a paging list with one entry per stage and keeps
 * mSelectedStage in step with the list's current page each frame, updating the background, title
 * and lock notice to match. Stages waiting to be unlocked play one at a time through a coroutine
 * that blocks input and frame updates until each one finishes. Pressing an unlocked stage opens a
 * level-select sub menu (item select opens the same way); BootSubMenu boots it a frame later, and
 * Update releases it once it closes. On the first frame after BringIn, Update may show a one-time
 * yes/no prompt, and button input is ignored until that check has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// ステージセレクトメニュークラス
/// </summary>
public class Menu_StageSelect : ELEZ_Menu
{
	public GameObject Back;
	/// <summary>
	/// ソウルリソースの参照
	/// </summary>
	public Transform SoulLocator;
	/// <summary>
	/// ステージの参照のリスト
	/// </summary>
	public UI_PagingList StageList;
	/// <summary>
	/// 背景の参照
	/// </summary>
	public UI_Resource Background;
	/// <summary>
	/// タイトルの参照
	/// </summary>
	public UI_Resource Title;
	/// <summary>
	/// Shown by UpdateStatus only for a locked stage past the first, with text naming the stage
	/// before it; hidden while an unlock plays.
	/// </summary>
	public GameObject Locked;
	/// <summary>
	/// ソウルUIの参照
	/// </summary>
	UI_Soul mSoulUI;
	/// <summary>
	/// ステージセレクトメニュー管理クラス
	/// </summary>
	StageSelectController mController;
	/// <summary>
	/// アンロック中フラグ
	/// </summary>
	bool mIsUnlocking;
	/// <summary>
	/// 現在選択しているステージ
	/// </summary>
	Stage mSelectedStage;
	/// <summary>
	/// サブメニュー
	/// </summary>
	ELEZ_Menu mSubMenu;
	/// <summary>
	/// 起動リクエストフラグ
	/// </summary>
	bool mIsBootRequest;
	/// <summary>
	/// Set by the first Update after BringIn; until then OnButtonPressed rejects all input, and
	/// afterwards Update no longer runs the prompt check.
	/// </summary>
	bool mIsCheckReviewRequest;
	/// <summary>
	/// True only while the prompt started in Update is open, so OnDialogFinish reacts to that
	/// dialog and no other Dialog_Common.
	/// </summary>
	bool mIsReviewRequest;
	
	/// <summary>
	/// アイテムセレクトメニューへ遷移
	/// </summary>
	/// <returns>遷移開始ならtrue</returns>		
	public bool ToItemSelect()
	{
		// Only one sub menu boot may be pending at a time; a second request is refused until
		// BootSubMenu clears the flag.
		if (mIsBootRequest)
		{
			return false;
		}
		
		Title.ResetResource();
		
		Menu_ItemSelect aMenu = UI_Manager.GetMenu<Menu_ItemSelect>("Menu_ItemSelect", true);
		aMenu.SetStageSelectMenu(this);
		
		// The outgoing sub menu is passed to the coroutine so the new one is not booted until the
		// old one has finished closing.
		ELEZ_Menu aBeforeMenu = mSubMenu;
		mSubMenu = aMenu;
		mIsBootRequest = true;
		
		StartCoroutine(BootSubMenu(aBeforeMenu));
		return true;
	}
	/// <summary>
	/// レベルセレクトメニューへ遷移
	/// </summary>
	/// <returns>遷移開始ならtrue</returns>
	public bool ToLevelSelect()
	{
		if (mIsBootRequest)
		{
			return false;
		}
		
		Menu_LevelSelect aMenu = UI_Manager.GetMenu<Menu_LevelSelect>("Menu_LevelSelect", true);
		aMenu.SetStageSelectMenu(this);
		aMenu.SetStage(mSelectedStage);
		
		ELEZ_Menu aBeforeMenu = mSubMenu;
		mSubMenu = aMenu;
		mIsBootRequest = true;
		
		StartCoroutine(BootSubMenu(aBeforeMenu));
		return true;
	}
	/// <summary>
	/// サブメニューの起動
	/// </summary>
	/// <param name='iPreviousMenu'>
	/// E previous menu.
	/// </param>
	public IEnumerator BootSubMenu(ELEZ_Menu iPreviousMenu)
	{
		/* 立ち上がりフレームが変だからちょっと待つ */
		yield return null;
		/* 前のメニューが残っている場合は待つ */
		while (iPreviousMenu != null && iPreviousMenu.IsBoot())
		{
			yield return null;
		}
		// Scrolling and arrows stay off while the sub menu is up; Update turns them back on once
		// mSubMenu stops being booted.
		StageList.SetEnabled(false);
		StageList.SetRenderArrows(false);
		UI_Manager.BootMenu(null, mSubMenu.name);
		// Clearing the flag only after BootMenu lets Update tell a closed sub menu apart from one
		// that has not started yet.
		mIsBootRequest = false;
	}
	/// <summary>
	/// アンロック状態チェック
	/// </summary>
	/// <returns></returns>
	public bool IsUnlocking()
	{
		return mIsUnlocking;
	}
	/// <summary>
	/// アクション登録
	/// </summary>
	/// <param name="iIs">このアクションが有効なTrue</param>	
	public void SetBack(bool iIs)
	{
		TutorialManager.SetButtons(Back, iIs);
	}
	/// <summary>
	/// アクション登録
	/// </summary>
	/// <param name="iIs">このアクションが有効なTrue</param>	
	public void SetStore(bool iIs)
	{
		TutorialManager.SetButtons(mSoulUI, iIs);
	}
	/// <summary>
	/// アクション登録
	/// </summary>
	/// <param name="iIs">このアクションが有効なTrue</param>
	public void SetStage(bool iIs)
	{
		TutorialManager.SetButtons(StageList, iIs);
	}
	/// <summary>
	/// 選択ステージの取得
	/// </summary>
	/// <returns>選択ステージ</returns>
	public Stage GetSelectedStage()
	{
		return mSelectedStage;
	}
	/// <summary>
	/// 選択ステージの設定
	/// 現在選択しているステージに移動

	/// </summary>
	/// <param name='iStage'>
	/// Stage.
	/// </param>
	public void SetSelectedStage(Stage iStage)
	{
		// Linear search by reference; if the stage is not in the list, the current page is left
		// unchanged.
		Stage[] aStages = Stages.GetStages();
		for (int i = 0; i < aStages.Length; ++i)
		{
			if (aStages[i] == iStage)
			{
				StageList.SetCurrentPage(i);
				break;
			}
		}
	}
	/// <summary>
	/// アクション登録
	/// </summary>
	/// <param name="iIs">このアクションが有効ならtrue</param>	
	public void SetScroll(bool iIs)
	{
		StageList.SetEnabled(iIs);
	}
	/// <summary>
	/// ボタン押下時処理
	/// </summary>
	/// <param name='iButton'>ボタンの参照が渡ってきます</param>
	public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if (SceneManager.IsChangeScene())
		{
			return false;
		}
		if (!IsEnable())
		{
			return false;
		}
		if (mIsUnlocking)
		{
			return false;
		}
		if (!mIsCheckReviewRequest)
		{
			return false;
		}
		// While a sub menu exists, input goes to it only if it is booted; otherwise the press is
		// swallowed so the stage list cannot act underneath.
		if (mSubMenu != null)
		{
			if (mSubMenu.IsBoot())
			{
				return mSubMenu.OnButtonPressed(iButton);
			}
			return false;
		}
		if (iButton is UI_Soul)
		{
			UI_Manager.BootMenu(gameObject, "Menu_Store");
			return true;
		}
		// A locked stage still consumes the press (returns true) but does nothing.
		if (iButton.IsParameter<Stage>())
		{
			Stage aStage = iButton.GetParameter<Stage>();
			if (aStage.IsUnlocked())
			{
				if (ToLevelSelect())
				{
					StageList.SetEnabled(false);
					StageList.SetRenderArrows(false);
					TutorialManager.Feedback();
				}
			}
			return true;
		}
		return base.OnButtonPressed(iButton);
	}
	/// <summary>
	/// バック時の処理
	/// </summary>
	protected override void OnBack()
	{
		SceneManager.RequestSceneNoLoading(Game.Scene.MAIN, false);
	}
	/// <summary>
	/// 終了処理
	/// </summary>
	public override void Terminate()
	{
		/* ステージの終了処理 */
		SelectStage(-1);
		mController.Terminate();
		base.Terminate();
	}
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		mSoulUI = UI_Manager.CreateUI<UI_Soul>(SoulLocator, "UI_Soul");
		
		mController = null;
		mIsUnlocking = false;
		mSelectedStage = null;
		mSubMenu = null;
		mIsBootRequest = false;
		mIsCheckReviewRequest = false;
		mIsReviewRequest = false;
		
		mSoulUI.SetUp();
	}
	/// <summary>
	/// 起動
	/// </summary>
	/// <param name="iResumeObject">復帰メニュー</param>
	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);
		
		// The controller is looked up by object name on every BringIn, so the scene must hold a
		// GameObject named StageSelectController with that component.
		mController = GameObject.Find("StageSelectController").GetComponent<StageSelectController>();
		mController.Initialize();
		mController.SetUpScrollCamera();
		
		mIsUnlocking = false;
		mSelectedStage = null;
		mSubMenu = null;
		mIsBootRequest = false;
		mIsCheckReviewRequest = false;
		mIsReviewRequest = false;
		
		// Entries are rebuilt in Stages.GetStages() order, so page i always maps to stage i;
		// SelectStage and UnlockStage rely on this.
		StageList.ClearItems(true);
		Stage[] aStages = Stages.GetStages();
		foreach (Stage iStage in aStages)
		{
			UI_Stage aUI = UI_Manager.CreateUI<UI_Stage>("UI_Stage");
			StageList.AddItem(aUI.GetComponent<UI_ScrollListItem>());
			aUI.SetUp(iStage.ID);
			aUI.SetParameter(iStage);
		}
		
		// mSelectedStage is still null here, so when a later Update's SelectStage reads this page
		// it sees a change and calls UpdateStatus.
		SetSelectedStage(Stages.GetCurrentStage());
		CheckUnlockStage();
	}
	/// <summary>
	/// ステージ開放チェック
	/// </summary>
	void CheckUnlockStage()
	{
		// Starts at most one unlock; UnlockStage calls this again when it ends, so several pending
		// stages unlock in list order.
		Stage[] aStages = Stages.GetStages();
		for (int i = 0; i < aStages.Length; ++i)
		{
			if (aStages[i].IsUnlockRequest())
			{
				StageList.SetEnabled(false);
				StageList.SetRenderArrows(false);
				Locked.SetActiveRecursively(false);
				mIsUnlocking = true;
				StartCoroutine(UnlockStage(i));
				break;
			}
		}
	}
	/// <summary>
	/// ステージ開放
	/// </summary>
	/// <param name='iIndex'>
	/// I index.
	/// </param>
	IEnumerator UnlockStage(int iIndex)
	{
		// Jumps the list straight to the stage: x is -800 times the index, so index 2 gives -1600,
		// paired with SetCurrentPage(2).
		Vector2 aScroll = StageList.GetScroll();
		aScroll.x = -800.0f * iIndex;
		StageList.SetScroll(aScroll);
		StageList.SetCurrentPage(iIndex);
		
		Stage aStage = Stages.GetStages()[iIndex];
		// Waits on whatever UnlockAnimation returns before the stage is marked unlocked and new.
		yield return mController.UnlockAnimation(iIndex);
		aStage.SetUnlockRequest(false);
		aStage.SetUnlocked(true);
		aStage.SetNew(true);
		mIsUnlocking = false;
		SetEnable(true);
		mController.SetUpScrollCamera();
		StageList.SetEnabled(true);
		StageList.SetRenderArrows(true);
		
		CheckUnlockStage();
	}
	/// <summary>
	/// ダイアログ終了コールバック
	/// </summary>
	/// <param name='iDialog'>
	/// I dialog.
	/// </param>
	void OnDialogFinish(ELEZ_Dialog iDialog)
	{
		// Either answer marks the prompt as shown through Game.SetOpenReview, so the check in
		// Update will not offer it again, and the flag is saved.
		if (iDialog.name == "Dialog_Common" && mIsReviewRequest)
		{
			if (iDialog.GetResult() == UI_Manager.DIALOG_YES)
			{
				Native.OpenReviews();
			}
			
			Game.SetOpenReview(true);
			mIsReviewRequest = false;
			GameData.Save(false);
		}
	}
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// During an unlock nothing here runs, including the scroll sync at the end, so the
		// controller gets no scroll updates until UnlockStage finishes.
		if (mIsUnlocking)
		{
			return;
		}
		if (!mIsCheckReviewRequest)
		{
			// Shown only if it was never shown before and the level at index 4 of the first stage
			// is cleared.
			if (!Game.IsOpenReview())
			{
				Stage aStage = Stages.GetStages()[0];
				if (aStage.Levels[4].IsClear())
				{
					string aText = GameStrings.GetString("ReviewMessage_001");
					UI_Manager.BootCommonDialogYesNo(gameObject, aText);
					mIsReviewRequest = true;
				}
			}
			mIsCheckReviewRequest = true;
		}
		else if (mSubMenu != null)
		{
			// A sub menu that is no longer booted and has no boot pending is released, handing
			// control back to the stage list.
			if (!mSubMenu.IsBoot() && !mIsBootRequest)
			{
				mSubMenu = null;
				StageList.SetEnabled(true);
				StageList.SetRenderArrows(true);
			}
		}
		else if (this.SelectStage(StageList.GetCurrentPage()))
		{
			// Visuals are refreshed only when the page lands on a different stage than on the
			// previous frame.
			this.UpdateStatus();
		}
		if (mController != null)
		{
			mController.SetScroll(StageList.GetScroll().x);
		}
	}
	/// <summary>
	/// ステージの選択
	/// </summary>
	/// <returns>
	/// true : 前回と今回で選択しているステージが違う
	/// false : それ以外
	/// </returns>
	/// <param name='iIndex'>選択しているステージのインデックス</param>
	bool SelectStage(int iIndex)
	{
		// While an unlock runs, the selection is frozen, so the call from Terminate also leaves
		// the old stage in place.
		if (mIsUnlocking)
		{
			return false;
		}
		Stage aStage = null;
		// A negative index means no stage, so null becomes the selection.
		if (iIndex >= 0)
		{
			aStage = Stages.GetStages()[iIndex];
		}
		if (aStage == mSelectedStage)
		{
			return false;
		}
		mSelectedStage = aStage;
		return true;
	}
	/// <summary>
	/// ステータスの更新
	/// </summary>
	void UpdateStatus()
	{
		if (mSelectedStage == null)
		{
			Background.ResetResource();
			Title.ResetResource();
		}
		else
		{
			if (mSelectedStage.IsUnlocked())
			{
				Background.SetResource(mSelectedStage.ID);
				Title.SetResource(mSelectedStage.ID);
				Locked.SetActiveRecursively(false);
			}
			else
			{
				Background.ResetResource();
				Title.ResetResource();
				if (mSelectedStage != null && mSelectedStage.Index > 0)
				{
					Locked.SetActiveRecursively(true);
					// Index is used as the position in Stages.GetStages(), so Index - 1 is the
					// previous stage, whose name goes into the lock message.
					Stage aLastStage = Stages.GetStages()[mSelectedStage.Index - 1];
					SpriteText aText = Locked.GetComponentInChildren<SpriteText>();
					aText.Text = GameStrings.GetString("StageSelect_Unlocked", aLastStage.Name);
				}
				else
				{
					Locked.SetActiveRecursively(false);
				}
			}
		}
	}
}
