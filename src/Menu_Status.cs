/*
 * Drives the equipment status screen. A preview player and dog are spawned under locators on the
 * status layer, and tabs switch a paging list between equipment entries (UI_Equip) and material
 * entries (UI_Material). Scrolling to an entry previews it on the player model through a
 * PlayerBuilder, while mPlayerBack holds the state the preview is built from and is refreshed from
 * Player.GetMyself() whenever real equipment changes. Creating, equipping and selling go through
 * yes/no dialogs; the pending action is kept in mCreateTarget, mEquipTarget or mSellTarget and
 * settled in OnDialogFinish. SetUpPlayer must run before BringIn, because tab selection uses the
 * preview objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// ステータスメニュークラス
/// </summary>
public class Menu_Status : ELEZ_Menu
{
	/// <summary>
	/// タブ
	/// </summary>
	public enum Tab
	{
		/// <summary>
		/// マスク
		/// </summary>
		MASK,
		/// <summary>
		/// ローブ
		/// </summary>
		ROBE,
		/// <summary>
		/// グリップ
		/// </summary>
		GRIP,
		/// <summary>
		/// ブレード
		/// </summary>
		BLADE,
		/// <summary>
		/// アイテム
		/// </summary>
		ITEM,
		
		/// <summary>
		/// Not a real tab: it bounds the loop in BringIn and is the "nothing selected" value set in
		/// Awake, so the first SelectTab always rebuilds the list.
		/// </summary>
		MAX
	};
	/// <summary>
	/// プレイヤー表示位置
	/// </summary>
	public Transform PlayerLocator;
	/// <summary>
	/// ドッグ表示位置
	/// </summary>
	public Transform DogLocator;
	/// <summary>
	/// 戻るボタンの参照
	/// </summary>
	public GameObject Back;
	/// <summary>
	/// ソウル情報位置
	/// </summary>
	public Transform SoulLocator;
	/// <summary>
	/// パラメーター説明欄の参照
	/// </summary>
	public UI_Parameters Parameters;
	/// <summary>
	/// タブの参照
	/// リストされている
	/// </summary>
	public UI_BuildTab[] Tabs;
	/// <summary>
	/// マテリアルの参照リスト
	/// </summary>
	public UI_Item[] Materials;
	/// <summary>
	/// 装備品リストの参照
	/// </summary>
	public UI_PagingList ItemList;
	/// <summary>
	/// 売却ボタンのオブジェクト参照
	/// </summary>
	public GameObject Sell;
	
	/// <summary>
	/// プレイヤー本体
	/// </summary>
	PlayerController mPlayer;
	/// <summary>
	/// ドッグコントローラー
	/// </summary>
	DogController mDog;
	/// <summary>
	/// ソウルUIの参照
	/// </summary>
	UI_Soul mSoulUI;
	/// <summary>
	/// 装備品の参照リスト
	/// </summary>
	List<BuildItem> mItems;
	/// <summary>
	/// 現在選択しているタブ
	/// </summary>
	Tab mSelectedTab;
	/// <summary>
	/// 現在選択している装備品
	/// </summary>
	BuildItem mSelectedItem;
	/// <summary>
	/// プレイヤーバックアップ
	/// 見た目がリアルタイムで変わるので本当の状態をバックアップする
	/// </summary>
	Player mPlayerBack;
	/// <summary>
	/// ソウルから作成かどうかのフラグ
	/// </summary>
	bool mIsCreateSoul;
	/// <summary>
	/// 作成対象の参照
	/// </summary>
	UI_Equip mCreateTarget;
	/// <summary>
	/// 装着対象の参照
	/// </summary>
	UI_Equip mEquipTarget;
	/// <summary>
	/// 売却対象の参照
	/// </summary>
	UI_Material mSellTarget;
	/// <summary>
	/// ダイアログリクエスト
	/// </summary>
	bool mDialogRequest;
	/// <summary>
	/// 売却ボタンが押されていることを示すオブジェクト
	/// </summary>
	Transform mSellSelected;
	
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
	public void SetSell(bool iIs)
	{
		TutorialManager.SetButtons(Sell, iIs);
	}
	/// <summary>
	/// アクション登録
	/// </summary>
	/// <param name="iIs">このアクションが有効なTrue</param>
	public void SetList(bool iIs)
	{
		TutorialManager.SetButtons(ItemList, iIs);
	}
	/// <summary>
	/// スクロールを有効にするか
	/// </summary>
	/// <param name='iIs'>
	/// True : 利用可能
	/// False : 利用不可
	/// </param>
	public void SetScroll(bool iIs)
	{
		ItemList.SetEnabled(iIs);
	}
	/// <summary>
	/// 選択タブ取得
	/// </summary>
	/// <returns>
	/// 選択タブ
	/// </returns>
	public Tab GetSelectedTab()
	{
		return mSelectedTab;
	}
	/// <summary>
	/// 選択アイテム取得
	/// </summary>
	/// <returns>
	/// 選択アイテム
	/// </returns>
	public BuildItem GetSelectedItem()
	{
		return mSelectedItem;
	}
	/// <summary>
	/// 選択アイテムの設定
	/// </summary>
	/// <param name='iIndex'>インデックス</param>
	public void SetSelectedItem(int iIndex)
	{
		// The matching mSelectedItem is picked up by Update on a later frame, not here.
		ItemList.SetCurrentPage(iIndex);
	}
	/// <summary>
	/// タブにアクション登録
	/// </summary>
	/// <param name="iIs">このアクションが有効なTrue</param>
	public void SetTab(bool iIs)
	{
		foreach (UI_BuildTab iTab in Tabs)
		{
			TutorialManager.SetButtons(iTab, iIs);
		}
	}
	/// <summary>
	/// タブ取得
	/// </summary>
	/// <returns>タブの参照</returns>
	/// <param name='iTab'>Tab.</param>
	public UI_BuildTab GetTab(Tab iTab)
	{
		// Matches on each tab's own GetTab(), so the result does not depend on array order;
		// returns null if no tab reports iTab.
		foreach (UI_BuildTab iTabUI in Tabs)
		{
			if (iTabUI.GetTab() == iTab)
			{
				return iTabUI;
			}
		}
		return null;
	}
	/// <summary>
	/// 選択装備品取得
	/// </summary>
	/// <returns>装備品UIの参照</returns>
	public UI_Equip GetSelectedEquip()
	{
		// Finds the entry by item reference rather than by page index.
		foreach (UI_ScrollListItem aItem in ItemList.GetItems())
		{
			UI_Equip aEquip = aItem.GetComponent<UI_Equip>();
			if (aEquip.GetItem() == mSelectedItem)
			{
				return aEquip;
			}
		}
		return null;
	}
	/// <summary>
	/// 選択アイテム取得
	/// </summary>
	/// <returns>戦闘時に使用するアイテムの参照</returns>
	public UI_Material GetSelectedMaterial()
	{
		foreach (UI_ScrollListItem aItem in ItemList.GetItems())
		{
			UI_Material aMaterial = aItem.GetComponent<UI_Material>();
			if (aMaterial.GetItem() == mSelectedItem)
			{
				return aMaterial;
			}
		}
		return null;
	}
	/// <summary>
	/// プレイヤー準備
	/// </summary>
	public void SetUpPlayer()
	{
		// Runs once: while the preview exists, further calls do nothing, until RemovePlayer clears
		// mPlayer.
		if (mPlayer != null)
		{
			return;
		}
		
		Transform iPlayer = (Transform) Resources.Load("Objects/Player", typeof(Transform));
		Transform aPlayer = SceneManager.Instantiate<Transform>(iPlayer);
		// Setting parent keeps the world transform, so the prefab's local scale is saved and
		// restored after attaching it to the locator.
		Vector3 aOldScale = aPlayer.localScale;
		aPlayer.parent = PlayerLocator;
		aPlayer.localPosition = Vector3.zero;
		aPlayer.localRotation = Quaternion.identity;
		aPlayer.localScale = aOldScale;
		
		foreach (Transform aTransform in aPlayer.GetComponentsInChildren<Transform>())
		{
			// Every child goes on LAYER_STATUS, so the preview is drawn only by cameras that
			// render that layer.
			aTransform.gameObject.layer = (int)Layer.LAYER_STATUS;
		}
		iPlayer = null;
		// The preview is driven by mPlayerBack rather than by Player.GetMyself(); Equipped and
		// SelectTab refresh it with CopyFrom.
		mPlayerBack = new Player(Player.GetMyself());
		mPlayer = aPlayer.GetComponent<PlayerController>();
		mPlayer.SetUp(mPlayerBack, PlayerState.MENU_STATUS);
		
		Transform iDog = (Transform)Resources.Load("Objects/Dog", typeof(Transform));
		Transform aDog = SceneManager.Instantiate<Transform>(iDog);
		mDog = aDog.GetComponent<DogController>();
		// The dog is tied to the preview player's unit, and its model follows mPlayerBack.
		mDog.SetUp(mPlayer.GetUnit(), false);
		mDog.SetModelPlayer(mPlayerBack);
		aOldScale = aDog.localScale;
		aDog.parent = DogLocator;
		aDog.localPosition = Vector3.zero;
		aDog.localRotation = Quaternion.identity;
		aDog.localScale = aOldScale;
		
		foreach (Transform aTransform in mDog.GetComponentsInChildren<Transform>())
		{
			aTransform.gameObject.layer = (int)Layer.LAYER_STATUS;
		}
		iDog = null;
		mDog.GetUnit().ChangeState<UnitState>(UnitState.IDLE, true, true);
	}
	/// <summary>
	/// プレイヤー退場
	/// </summary>
	public void RemovePlayer()
	{
		// The dog is created together with the player in SetUpPlayer, so both are destroyed under
		// this one check.
		if (mPlayer != null)
		{
			Destroy(mPlayer.gameObject);
			Destroy(mDog.gameObject);
			mPlayer = null;
			mDog = null;
		}
		mPlayerBack = null;
	}
	/// <summary>
	/// 状態変更
	/// </summary>
	/// <param name="iEnable">1:有効 0:無効</param>
	public override void SetEnable(bool iEnable)
	{
		base.SetEnable(iEnable);
		// Turns list scrolling on or off along with the menu.
		ItemList.SetEnabled(iEnable);
	}
	/// <summary>
	/// ボタン押下時処理
	/// </summary>
	/// <param name='iButton'>ボタンの参照</param>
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
		// While an equip step after a create is pending, all input is refused; OnDialogFinish or
		// Update clears it.
		if (mEquipTarget != null)
		{
			return false;
		}
		if (iButton is UI_Soul)
		{
			UI_Manager.BootMenu(gameObject, "Menu_Store");
			return true;
		}
		// The button named Item switches to the material tab; the switch sound plays only for
		// UI_BuildTab presses.
		if (iButton.name == "Item")
		{
			if (SelectTab(Tab.ITEM))
			{
				UpdateStatus();
			}
			return true;
		}
		UI_BuildTab aTabUI = iButton as UI_BuildTab;
		if (aTabUI != null)
		{
			if (SelectTab(aTabUI))
			{
				UpdateStatus();
				SoundManager.Play(SE.SYS_CHANGE);
			}
			return true;
		}
		UI_Equip aEquipUI = iButton as UI_Equip;
		if (aEquipUI != null)
		{
			BuildItem aItem = aEquipUI.GetItem();
			ELEZ_ButtonAction aCaller= aEquipUI.GetCaller();
			// A press on an entry other than the selected (current page) one is consumed with no
			// effect.
			if (aItem == mSelectedItem)
			{
				// Create is a button group, and its own caller tells whether Soul or Material was
				// chosen.
				if (aCaller.name == "Create")
				{
					if (aItem.IsCreatable())
					{
						ELEZ_ButtonGroup aGroup = aCaller as ELEZ_ButtonGroup;
						aCaller = aGroup.GetCaller();
						if (aCaller.name == "Soul")
						{
							if (aItem.IsEnoughSoul())
							{
								string aText = GameStrings.GetString("Status_CreateQuestion_Soul", aItem.GetName());
								UI_Manager.BootCommonDialogYesNo(gameObject, aText);
								// The choice is stored so OnDialogFinish calls CreateFromSoul or
								// CreateFromMaterial.
								mIsCreateSoul = true;
								mCreateTarget = aEquipUI;
							}
							else
							{
								UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Status_SoulShortage"));
							}
						}
						else if (aCaller.name == "Material")
						{
							if (aItem.IsEnoughMateirals())
							{
								string aText = GameStrings.GetString("Status_CreateQuestion_Material", aItem.GetName());
								UI_Manager.BootCommonDialogYesNo(gameObject, aText);
								mIsCreateSoul = false;
								mCreateTarget = aEquipUI;
							}
							else
							{
								UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Status_MaterialShortage"));
							}
						}
						
					}
				}
				else if (aCaller.name == "Equip")
				{
					// Equip acts at once, with no dialog.
					Equipped(aItem);
					TutorialManager.Feedback();
				}
			}
			return true;
		}
		UI_Material aMaterialUI = iButton as UI_Material;
		if (aMaterialUI != null)
		{
			ELEZ_ButtonAction aCaller = aMaterialUI.GetCaller();
			if (aCaller.name == "Add")
			{
				ELEZ_Button aButton = aCaller as ELEZ_Button;
				float aNumber = aButton.GetRepeatSeconds();
				// The step grows the longer the button is held: 1 plus the number of whole
				// half-seconds, so 1.2 s gives 1 + 2 = 3. Sub applies the same amount negated.
				aMaterialUI.AddCount((1 + (int)(aNumber / 0.5f)));
				UpdateStatus();
			}
			else if (aCaller.name == "Sub")
			{
				ELEZ_Button aButton = aCaller as ELEZ_Button;
				float aNumber = aButton.GetRepeatSeconds();
				aMaterialUI.AddCount(-(1 + (int)(aNumber / 0.5f)));
				UpdateStatus();
			}
			else if (aCaller.name == "Sell")
			{
				// With zero selected, an OK notice is shown instead of a question, and no sell
				// target is stored.
				if (aMaterialUI.GetCount() == 0)
				{
					UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Status_NotSelectSellItem"));
				}
				else
				{
					string aText = GameStrings.GetString("Status_SellQuestion", aMaterialUI.GetItem().GetName(), aMaterialUI.GetCount());
					UI_Manager.BootCommonDialogYesNo(gameObject, aText);
					mSellTarget = aMaterialUI;
				}
			}
			return true;
		}
		return base.OnButtonPressed(iButton);
	}
	/// <summary>
	/// バック時処理
	/// </summary>
	protected override void OnBack()
	{
		SceneManager.RequestSceneNoLoading(Game.Scene.MAIN, false);
		TutorialManager.Feedback();
	}
	/// <summary>
	/// 終了処理
	/// </summary>
	public override void Terminate()
	{
		Parameters.SetPlayer(null);
		base.Terminate();
	}
	/// <summary>
	/// 起動
	/// </summary>
	/// <param name="iResumeObject">復帰メニュー</param>
	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);
		
		// Pending dialog targets left from a previous visit are dropped.
		mIsCreateSoul = false;
		mCreateTarget = null;
		mEquipTarget = null;
		mSellTarget = null;
		mDialogRequest = false;
		
		Parameters.SetPlayer(mPlayerBack);
		
		/* パラメーターを設定 */
		/* タブはゲーム内で順番が固定されている */
		for (Tab iTab = Tab.MASK; iTab < Tab.MAX; ++iTab)
		{
			// Tabs are assigned by array position, so Tabs[0] gets MASK and so on; the length
			// check skips tab values that have no array slot.
			if ((int)iTab < Tabs.Length)
			{
				Tabs[(int)iTab].SetParameter(iTab);
			}
		}
		
		// If the remembered tab already matches the tab of Tabs[0], SelectTab returns false and
		// the list from the last visit is kept.
		SelectTab(Tabs[0]);
		UpdateStatus();
	}
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		mPlayer = null;
		mSoulUI = UI_Manager.CreateUI<UI_Soul>(SoulLocator, "UI_Soul");
		mItems = new List<BuildItem>();
		mSelectedTab = Tab.MAX;
		mSelectedItem = null;
		mIsCreateSoul = false;
		mCreateTarget = null;
		mEquipTarget = null;
		mSellTarget = null;
		mDialogRequest = false;
		
		mSoulUI.SetUp();
	}
	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The preview objects live as long as the menu, so they are destroyed with it.
		RemovePlayer();
	}
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// After a successful create, this waits for the entry's create process to end. It then
		// asks to equip only if that entry's Equip button is enabled; otherwise the pending target
		// is dropped without a dialog.
		if (mDialogRequest && mEquipTarget != null && !mEquipTarget.IsCreateProcess())
		{
			Transform aDialog = TutorialManager.GetTransform(mEquipTarget, "Equip");
			if (aDialog.GetComponentInChildren<ELEZ_Button>().IsEnable())
			{
				string aText = GameStrings.GetString("Status_EquipQuestion");
				UI_Manager.BootCommonDialogYesNo(gameObject, aText);
			}
			else
			{
				TutorialManager.Feedback();
				mEquipTarget = null;
			}
			mDialogRequest = false;
		}
		// The list's page drives the selection: when the page lands on a different item, the
		// preview and status are refreshed. The bounds check covers an empty list or an unset
		// page.
		int aIndex = ItemList.GetCurrentPage();
		if (aIndex >= 0 && aIndex < mItems.Count && this.SelectItem(mItems[aIndex]))
		{
			UpdateStatus();
		}
	}
	/// <summary>
	/// ダイアログ終了コールバック
	/// </summary>
	/// <param name="iDialog">ダイアログの参照</param>
	void OnDialogFinish(ELEZ_Dialog iDialog)
	{
		// Targets are checked in this order, and only one is settled per dialog; each is cleared
		// whatever the answer.
		if (mCreateTarget != null)
		{
			if (iDialog.GetResult() == UI_Manager.DIALOG_YES)
			{
				bool aCreated = mIsCreateSoul ? mCreateTarget.CreateFromSoul() : mCreateTarget.CreateFromMaterial();
				if (aCreated)
				{
					// The created entry becomes the equip target, so Update offers to equip it
					// once creation ends; input stays blocked until then.
					mEquipTarget = mCreateTarget;
					mDialogRequest = true;
					SoundManager.Play(SE.SYS_MAKE);
					UpdateStatus();
					TutorialManager.Feedback();
					ItemList.SetEnabled(false);
				}
			}
			mCreateTarget = null;
		}
		else if (mEquipTarget != null)
		{
			if (iDialog.GetResult() == UI_Manager.DIALOG_YES)
			{
				Equipped(mEquipTarget.GetItem());
			}
			mEquipTarget = null;
		}
		else if (mSellTarget != null)
		{
			if (iDialog.GetResult() == UI_Manager.DIALOG_YES)
			{
				mSellTarget.Sell();
				UpdateStatus();
				TutorialManager.Feedback();
			}
			mSellTarget = null;
		}
	}
	/// <summary>
	/// 装着
	/// </summary>
	/// <param name="iItem">装備品</param>
	void Equipped(BuildItem iItem)
	{
		// The real player changes first; then mPlayerBack is refreshed from it and the builder
		// reverted, so the preview shows the newly equipped state.
		iItem.Equipped();
		Player.GetMyself().UpdateStatus();
		mPlayerBack.CopyFrom(Player.GetMyself());
		mPlayer.GetBuilder().Revert();
		mDog.GetUnit().UpdateStatus();
		mDog.UpdateModel();
		SoundManager.Play(SE.SYS_EQUIP);
		UpdateStatus();
	}
	/// <summary>
	/// 選択メニューの設定
	/// </summary>
	/// <param name='iTab'>
	/// I tab.
	/// </param>
	bool SelectTab(UI_BuildTab iTab)
	{
		return SelectTab(iTab.GetParameter<Tab>());
	}
	/// <summary>
	/// 選択メニューの設定
	/// </summary>
	/// <param name="iTab">タブ</param>
	bool SelectTab(Tab iTab)
	{
		// Reselecting the current tab does nothing and returns false, which callers use to skip
		// UpdateStatus and the sound.
		if (iTab == mSelectedTab)
		{
			return false;
		}
		
		/* 見た目の状態を戻す */
		mPlayerBack.CopyFrom(Player.GetMyself());
		mPlayer.GetBuilder().Revert();
		mDog.GetUnit().UpdateStatus();
		mDog.UpdateModel();
		
		mSelectedTab = iTab;
		// mSelectedTab already holds the new tab here, so SelectItem(null) resets that tab's part
		// to the value in mPlayerBack.
		SelectItem(null);
		mItems.Clear();
		ItemList.ClearItems(true);
		// aIndex becomes the index of the equipped entry (the last one if several report
		// equipped), or 0 if none; the item tab always starts at page 0.
		int aIndex= 0;
		
		switch (mSelectedTab)
		{
		case Tab.MASK:
		{
			int aNowIndex = 0;
			foreach (Mask aMask in Masks.GetMasks())
			{
				UI_Equip aEquipUI = UI_Manager.CreateUI<UI_Equip>("UI_Equip");
				ItemList.AddItem(aEquipUI.GetComponent<UI_ScrollListItem>());
				aEquipUI.SetUp(BuildItem.Create(aMask));
				aEquipUI.SetParameter(aMask);
				aEquipUI.UpdateStatus();
				
				mItems.Add(aEquipUI.GetItem());
				if (aEquipUI.GetItem().IsEquipped())
				{
					aIndex = aNowIndex;
				}
				aNowIndex++;
			}
			break;
		}
		case Tab.ROBE:
		{
			int aNowIndex = 0;
			foreach (Robe aRobe in Robes.GetRobes())
			{
				UI_Equip aEquipUI = UI_Manager.CreateUI<UI_Equip>("UI_Equip");
				ItemList.AddItem(aEquipUI.GetComponent<UI_ScrollListItem>());
				aEquipUI.SetUp(BuildItem.Create(aRobe));
				aEquipUI.SetParameter(aRobe);
				aEquipUI.UpdateStatus();
				
				mItems.Add(aEquipUI.GetItem());
				if (aEquipUI.GetItem().IsEquipped())
				{
					aIndex = aNowIndex;
				}
				aNowIndex++;
			}
			break;
		}
		case Tab.GRIP:
		{
			int aNowIndex = 0;
			foreach (Grip aGrip in Grips.GetGrips())
			{
				UI_Equip aEquipUI = UI_Manager.CreateUI<UI_Equip>("UI_Equip");
				ItemList.AddItem(aEquipUI.GetComponent<UI_ScrollListItem>());
				aEquipUI.SetUp(BuildItem.Create(aGrip));
				aEquipUI.SetParameter(aGrip);
				aEquipUI.UpdateStatus();
				
				mItems.Add(aEquipUI.GetItem());
				if (aEquipUI.GetItem().IsEquipped())
				{
					aIndex = aNowIndex;
				}
				aNowIndex++;
			}
			break;
		}
		case Tab.BLADE:
		{
			int aNowIndex = 0;
			foreach (Blade aBlade in Blades.GetBlades())
			{
				UI_Equip aEquipUI = UI_Manager.CreateUI<UI_Equip>("UI_Equip");
				ItemList.AddItem(aEquipUI.GetComponent<UI_ScrollListItem>());
				aEquipUI.SetUp(BuildItem.Create(aBlade));
				aEquipUI.SetParameter(aBlade);
				aEquipUI.UpdateStatus();
				
				mItems.Add(aEquipUI.GetItem());
				if (aEquipUI.GetItem().IsEquipped())
				{
					aIndex = aNowIndex;
				}
				aNowIndex++;
			}
			break;
		}
		case Tab.ITEM:
		{
			foreach (Item aItem in Items.GetItems())
			{
				UI_Material aMaterialUI = UI_Manager.CreateUI<UI_Material>("UI_Material");
				ItemList.AddItem(aMaterialUI.GetComponent<UI_ScrollListItem>());
				aMaterialUI.SetUp(BuildItem.Create(aItem));
				aMaterialUI.SetParameter(aItem);
				aMaterialUI.UpdateStatus();
				
				mItems.Add(aMaterialUI.GetItem());
			}
			break;
		}
		}
		
		/* 設定した後更新するとちゃんと比較できないので */
		ItemList.SetCurrentPage(aIndex);
		PlayerLocator.GetComponent<UI_StatusPlayer>().SetTab(mSelectedTab);
		
		return true;
	}
	/// <summary>
	/// 選択メニューを設定
	/// </summary>
	/// <param name="iItem">アイテムの参照</param>
	bool SelectItem(BuildItem iItem)
	{
		// Returns false for the item already selected, so the call Update makes every frame does
		// work only on a change.
		if (iItem == mSelectedItem)
		{
			return false;
		}
		mSelectedItem = iItem;
		
		PlayerBuilder iBuilder = mPlayer.GetBuilder();
		// No item and an item with ID 0 both fall back to the part in mPlayerBack, so the equipped
		// mask stays shown when no mask is selected; the item tab sets no part.
		int aID = iItem != null ? iItem.GetID() : 0;
		switch (mSelectedTab)
		{
		case Tab.MASK:
			iBuilder.SetMask(aID != 0 ? aID : mPlayerBack.GetMaskID());
			break;
		case Tab.ROBE:
			iBuilder.SetRobe(aID != 0 ? aID : mPlayerBack.GetRobeID());
			break;
		case Tab.GRIP:
			iBuilder.SetGrip(aID != 0 ? aID : mPlayerBack.GetGripID());
			break;
		case Tab.BLADE:
			iBuilder.SetBlade(aID != 0 ? aID : mPlayerBack.GetBladeID());
			break;
		}
		// Commit applies the part change to the model; the dog is refreshed afterwards because it
		// follows the player.
		iBuilder.Commit();
		mDog.GetUnit().UpdateStatus();
		mDog.UpdateModel();
		UpdateStatus();
		
		return true;
	}
	/// <summary>
	/// ステータスを更新
	/// </summary>
	void UpdateStatus()
	{
		mSoulUI.UpdateStatus();
		int aID = mSelectedItem != null ? mSelectedItem.GetID() : 0;
		Item[] aItems = Items.GetItems();
		// Material slots follow Items.GetItems() order: slot i shows item i's ID and possessed
		// count, and is highlighted only on the item tab when that item is the selected one.
		for (int i = 0; i < Materials.Length; ++i)
		{
			Materials[i].SetItem(aItems[i].ID);
			Materials[i].SetCount(aItems[i].GetPossessCount());
			Materials[i].SetClaw(mSelectedTab != Tab.ITEM);
			Materials[i].SetSelected(mSelectedTab == Tab.ITEM && aID == aItems[i].ID);
		}
		
		foreach (UI_BuildTab aTab in Tabs)
		{
			aTab.SetSelected(aTab.GetParameter<Tab>() == mSelectedTab);
		}
		// Entries carry either a UI_Equip or a UI_Material depending on the tab, so both are
		// tried.
		foreach (UI_ScrollListItem aItem in ItemList.GetItems())
		{
			UI_Equip aEquip = aItem.GetComponent<UI_Equip>();
			UI_Material aMaterial = aItem.GetComponent<UI_Material>();
			if (aEquip != null)
			{
				aEquip.UpdateStatus();
			}
			if (aMaterial != null)
			{
				aMaterial.UpdateStatus();
			}
		}
		Color aColor = Color.gray;
		if (mSelectedTab == Tab.ITEM)
		{
			aColor *= 0.5f;
			aColor.a = 1.0f;
		}
		if (mSelectedTab == Tab.ITEM)
		{
			// The active-sell icon is created once while the item tab is shown, at local (0, 0,
			// -1) under the Sell button, and destroyed when the tab is left.
			if (mSellSelected == null)
			{
				mSellSelected = UI_Manager.CreateUI<Transform>(Sell.transform, "UI_IconActiveSell");
				mSellSelected.localPosition = Vector3.back;
			}
		}
		else if (mSellSelected != null)
		{
			Destroy(mSellSelected.gameObject);
			mSellSelected = null;
		}
		
		// The preview player's status is recomputed last, so Parameters, bound to mPlayerBack in
		// BringIn, shows current values.
		mPlayerBack.UpdateStatus();
		Parameters.UpdateStatus();
	}
}
