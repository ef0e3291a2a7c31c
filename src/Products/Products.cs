/*
 * Keeps the in-app product catalogue loaded from XML, registers each product with
 * EL_PurchaseManager and turns purchase outcomes into game effects. The manager's success, cancel,
 * refund and failure events are queued as product ID and state pairs and written to PlayerPrefs at
 * once, so a result is still on disk if the app exits before it is shown. Load refills the queue
 * during Initialize. OpenPurchaseDialog takes one entry at a time, grants or reverses the product,
 * saves, and shows a result dialog. Update calls it again each frame while entries remain, unless
 * a battle is running unpaused. Start relies on the product list that Initialize assigns.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 課金情報マネージャ.
/// </summary>
public class Products : XMLImportSingleton<Products> {
	//============================================================
	// <T>課金情報での処理要求クラス。</T>
	//============================================================
	private class Purchase {
		/// <summary>
		/// 商品ID.
		/// </summary>
		public string	ProductID;

		/// <summary>
		/// 状態.
		/// </summary>
		public string	State;
	}

	//============================================================
	// 定数define
	//============================================================
	/// <summary>
	/// 購入情報保存プレフィックスフォーマット.
	/// </summary>
	private const string FORMAT_PURCHASE_PREFIX = "Products_Purchase_{0:000}_";

	/// <summary>
	/// 購入情報保存キー：情報個数
	/// </summary>
	private const string KEY_PURCHASE_COUNT = "Products_PurchaseCount";

	/// <summary>
	/// 購入情報保存キー：商品ID
	/// </summary>
	private const string KEY_PRODUCT_ID		= "ID";

	/// <summary>
	/// 購入情報保存キー：状態
	/// </summary>
	private const string KEY_STATE			= "State";

	/// <summary>
	/// 購入状態：購入
	/// </summary>
	private const string PURCHASE_STATE_SUCCEEDED	= "Succeeded";

	/// <summary>
	/// 購入状態：キャンセル
	/// </summary>
	private const string PURCHASE_STATE_CANCELLED	= "Cancelled";

	/// <summary>
	/// 購入状態：返金
	/// </summary>
	private const string PURCHASE_STATE_REFUNDED	= "Refunded";

	/// <summary>
	/// 購入状態：失敗
	/// </summary>
	private const string PURCHASE_STATE_FAILED		= "Failed";

	//============================================================
	// 変数
	//============================================================
	/// <summary>
	/// 商品リスト.
	/// </summary>
	public Product[]	List;

	/// <summary>
	/// 商品リスト.
	/// </summary>
	private static Product[] sProducts = null;

	/// <summary>
	/// 商品ID→ID化クラス.
	/// </summary>
	private static EL_IDMap<string, Product>	sProductMap;

	/// <summary>
	/// 購入した情報.
	/// </summary>
	private static Queue<Purchase>	sPurchases;

	/// <summary>
	/// 購入時にダイアログを開くか.
	/// </summary>
	private static bool	sIsOpenDialog;

	//============================================================
	// 取得
	//============================================================
	/// <summary>
	/// 商品リストを取得する.
	/// </summary>
	/// <returns></returns>
	public static Product[] GetProducts() {
		// Returns the array that Initialize copied from the List field, so it is null until
		// Initialize has run.
		return sProducts;
	}

	/// <summary>
	/// 商品を取得する.
	/// </summary>
	/// <param name="iID">商品ID</param>
	/// <returns></returns>
	public static Product GetProduct(string iID) {
		// An ID that is not in the catalogue gives null instead of throwing, and both
		// OpenPurchaseDialog and PurchaseComplete check for that null.
		return sProductMap.ContainsKey(iID) ? sProductMap[iID] : null;
	}

	/// <summary>
	/// アプリ内課金が可能かどうかを取得する.
	/// </summary>
	/// <returns>アプリ内課金が可能ならtrue</returns>
	public static bool IsPurchase() {
		return EL_PurchaseManager.IsPurchase();
	}

	/// <summary>
	/// 購入処理中か？.
	/// </summary>
	/// <returns>true:購入処理中</returns>
	public static bool IsPurchaseProcess() {
		return EL_PurchaseManager.IsPurchasingProcess();
	}

	/// <summary>
	/// 商品購入リクエスト.
	/// </summary>
	/// <param name="iProductID">商品ID</param>
	/// <returns>購入が開始されたかどうか</returns>
	public static bool RequestPurchase(string iProductID) {
		return EL_PurchaseManager.RequestPurchase(iProductID);
	}

	//============================================================
	// ▼XML初期化系
	//============================================================
	protected override void Initialize() {
		// 商品ID化
		sProducts		= List;
		sProductMap		= new EL_IDMap<string, Product>(sProducts, string.Empty);
		sPurchases		= new Queue<Purchase>();
		// No shown code clears this flag after it is set here, so the first check in
		// OpenPurchaseDialog passes.
		sIsOpenDialog	= true;

		// Load has to run after the queue is created because it enqueues into sPurchases. Results
		// saved before the last exit are then shown again through Update.
		Load();

		// The handlers are attached after Load, so restored entries sit ahead of any new purchase
		// event in the queue.
		EL_PurchaseManager.PurchaseSucceededEvent		+= OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent		+= OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent		+= OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent			+= OnPurchaseFailed;
		EL_PurchaseManager.RestoreTransactionSucceededEvent	+= OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent	+= OnRestoreTransactionFailed;

		// Purchasing is enabled only once the handlers are attached. OnDestroy works in the other
		// order and disables purchasing before it detaches them.
		EL_PurchaseManager.SetEnable(true);
	}

	// ▼初期化系
	//============================================================
	void Start() {
		// 商品登録開始
		if(EL_PurchaseManager.RegisterProductBegin()) {
			// Each product is registered as consumable or non-consumable according to its
			// IsConsumable flag, between Begin and End. If RegisterProductBegin returns false,
			// nothing is registered.
			foreach(Product aProduct in GetProducts()) {
				if(aProduct.IsConsumable) {
					EL_PurchaseManager.RegisterProduct_Consumable(aProduct.ID);
				}
				else {
					EL_PurchaseManager.RegisterProduct_NonConsumable(aProduct.ID);
				}
			}

			// 商品登録完了
			EL_PurchaseManager.RegisterProductEnd();
		}
	}

	void OnDestroy() {
		// インスタンスを消していないならスルー
		if(Singleton<Products>.GetInstance() != this) {
			// A duplicate instance that is not the live singleton returns here, so only the live
			// instance disables purchasing and detaches the shared static handlers.
			return;
		}

		EL_PurchaseManager.SetEnable(false);

		EL_PurchaseManager.PurchaseSucceededEvent 	-= OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent 	-= OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent 	-= OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent 		-= OnPurchaseFailed;

		EL_PurchaseManager.RestoreTransactionSucceededEvent	-= OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent	-= OnRestoreTransactionFailed;
	}

	//============================================================
	// ▼EventListeners
	//============================================================
	/// <summary>
	/// 購入に成功したときに呼ばれる処理.
	/// </summary>
	/// <param name="iProductID"></param>
	private void OnPurchaseSucceeded(string iProductID) {
		// All four outcome handlers follow the same order: enqueue, save, then try to show the
		// result. Because the save comes before the dialog, the entry is on disk even when the
		// dialog cannot open yet.
		EnqueuePurchase(iProductID, PURCHASE_STATE_SUCCEEDED);
		Save();

		OpenPurchaseDialog();
	}

	/// <summary>
	/// 購入をキャンセルしたときに呼ばれる処理.
	/// </summary>
	/// <param name="iProductID"></param>
	private void OnPurchaseCancelled(string iProductID) {
		EnqueuePurchase(iProductID, PURCHASE_STATE_CANCELLED);
		Save();

		OpenPurchaseDialog();
	}

	/// <summary>
	/// 購入額が返金されたときに呼ばれる処理.
	/// </summary>
	/// <param name="iProductID"></param>
	private void OnPurchaseRefunded(string iProductID) {
		EnqueuePurchase(iProductID, PURCHASE_STATE_REFUNDED);
		Save();

		OpenPurchaseDialog();
	}

	/// <summary>
	/// 購入に失敗したときに呼ばれる処理.
	/// </summary>
	/// <param name="iProductID"></param>
	private void OnPurchaseFailed(string iProductID) {
		EnqueuePurchase(iProductID, PURCHASE_STATE_FAILED);
		Save();

		OpenPurchaseDialog();
	}

	/// <summary>
	/// 購入状態が復元されたときに呼ばれる処理.
	/// </summary>
	/// <param name="iProductID"></param>
	private void OnPurchaseRestored(string iProductID) {
		// Grants the product straight away without going through the queue or showing a dialog.
		PurchaseComplete(iProductID);
		Save();
	}

	/// <summary>
	/// 購入復元処理に成功したときに呼ばれる処理.
	/// </summary>
	private void OnRestoreTransactionSucceeded() {
	}

	/// <summary>
	/// 購入復元処理に失敗したら呼ばれる処理.
	/// </summary>
	private void OnRestoreTransactionFailed() {
	}

	//============================================================
	// ▼処理
	//============================================================
	/// <summary>
	/// 購入処理をキューにエンキュー.
	/// </summary>
	/// <param name="iProductID">商品ID</param>
	/// <param name="iState">状態</param>
	private void EnqueuePurchase(string iProductID, string iState) {
		// An entry with a null ID or state is dropped. This is how Load skips slots whose keys are
		// missing, since GetString then returns its null default.
		if(iProductID == null || iState == null)	return;

		Purchase aPurchase = new Purchase();
		aPurchase.ProductID	= iProductID;
		aPurchase.State		= iState;

		sPurchases.Enqueue(aPurchase);
	}

	/// <summary>
	/// 購入結果ダイアログを開く.
	/// </summary>
	private void OpenPurchaseDialog() {
		// 開くフラグを確認
		if(!sIsOpenDialog)	return;

		// 購入キューから取得
		if(sPurchases.Count == 0)	return;
			
		// 既に開いているなら行わない
		if(UI_Manager.IsBootPurchaseDialog())	return;

		// 戦闘中呼ばれたらスルー
		if(BattleManager.IsBattle() && !BattleManager.IsPause())	return;

		// 購入情報取得
		Purchase aPurchase = sPurchases.Dequeue();

		// 商品取得
		Product aProduct = GetProduct(aPurchase.ProductID);
		// Without catalogue data the product can be neither applied nor named in the message, so
		// processing stops here.
		if(aProduct == null) {
			// 商品情報が無いのでどうしようもない
			return;
		}

		// 処理開始
		if(aPurchase.State == PURCHASE_STATE_SUCCEEDED) {
			// Only a success grants anything. Cancelled and failed entries change no game state
			// and just lead to the message below.
			PurchaseComplete(aPurchase.ProductID);
		}
		else if(aPurchase.State == PURCHASE_STATE_REFUNDED) {
			// 返金された
			if(aProduct.Type == ProductType.SOUL) {
				// A refund reverses the grant: a SOUL product takes its Count of souls back, and
				// the ad-release product switches ad release off again.
				Player.GetMyself().AddSoul(-aProduct.Count);
			}
			else if(aProduct.Type == ProductType.RELEASE_AD) {
				Game.SetReleaseAd(false);
			}
		}

		// The queue is saved after the dequeue so that the handled entry is not loaded again.
		// GameData.Save(true) keeps the grant or refund.
		Save();
		GameData.Save(true);

		UI_Manager.UpdateStatusAll();

		// The string key is built from the state, for example "Products_PurchaseMessage_Refunded",
		// and the product name fills {0} in that text.
		string aMessage	= GameStrings.GetString(("Products_PurchaseMessage_" + aPurchase.State));
		string aText	= string.Format(aMessage, aProduct.Name);

		// 購入Dialogを開く
		UI_Manager.BootPurchaseDialog(gameObject, aText);
	}

	/// <summary>
	/// 購入完了.
	/// </summary>
	/// <param name="iProductID">商品ID</param>
	private void PurchaseComplete(string iProductID) {
		// 商品情報取得
		Product aProduct = GetProduct(iProductID);
		if(aProduct == null) {
			// 商品情報が無いのでどうしようもない
			return;
		}

		// SOUL adds Count souls and RELEASE_AD turns ad release on. Any other product type changes
		// nothing.
		if(aProduct.Type == ProductType.SOUL) {
			Player.GetMyself().AddSoul(aProduct.Count);
		}
		else if(aProduct.Type == ProductType.RELEASE_AD) {
			Game.SetReleaseAd(true);
		}
	}

	/// <summary>
	/// 購入情報ロード.
	/// </summary>
	private void Load() {
		// 情報個数
		int aPurchaseCount = PlayerPrefs.GetInt(KEY_PURCHASE_COUNT, 0/*値が取れない場合のデフォルト値*/);
		// Slots are read from 0 upward, so the rebuilt queue keeps the order in which it was
		// saved.
		for(int i = 0; i < aPurchaseCount; i++) {
			// 適切な Key文字列を生成
			string aPurchasePrefix	= string.Format(FORMAT_PURCHASE_PREFIX, i);
			// With index 3 the keys are "Products_Purchase_003_ID" and
			// "Products_Purchase_003_State". The {0:000} format pads the index to three digits.
			string aKeyProductID	= aPurchasePrefix + KEY_PRODUCT_ID;
			string aKeyState		= aPurchasePrefix + KEY_STATE;
			
			// 状態取得
			string aProductID		= PlayerPrefs.GetString(aKeyProductID, null/*値が取れない場合のデフォルト値*/);
			string aState			= PlayerPrefs.GetString(aKeyState, null/*値が取れない場合のデフォルト値*/);

			// 状態生成
			EnqueuePurchase(aProductID, aState);
		}
	}

	/// <summary>
	/// 購入情報保存.
	/// </summary>
	private void Save() {
		// 情報個数
		PlayerPrefs.SetInt(KEY_PURCHASE_COUNT, sPurchases.Count);

		// Every Save rewrites the slots from 0 after first storing the new count. Higher slots
		// left over from a longer queue keep their old values, but Load reads only up to the
		// count.
		int aIndex = 0;
		foreach(Purchase aPurchase in sPurchases) {
			// 適切な Key文字列を生成
			string aPurchasePrefix	= string.Format(FORMAT_PURCHASE_PREFIX, aIndex);
			string aKeyProductID	= aPurchasePrefix + KEY_PRODUCT_ID;
			string aKeyState		= aPurchasePrefix + KEY_STATE;
			
			// 商品IDと状態を保存
			PlayerPrefs.SetString(aKeyProductID,	aPurchase.ProductID);
			PlayerPrefs.SetString(aKeyState,		aPurchase.State);

			// インデックス加算
			aIndex++;
		}

		// Writes the PlayerPrefs changes to disk now rather than waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs each frame so that results blocked earlier, by a battle or by a dialog that is already
	/// open, are shown later. Each call handles at most one entry, and the next waits until
	/// IsBootPurchaseDialog is false.
	/// </summary>
	void Update() {
		// 戦闘中呼ばれたらスルー
		if(BattleManager.IsBattle() && !BattleManager.IsPause())	return;

		if(sPurchases.Count > 0) {
			OpenPurchaseDialog();
		}
	}
}
