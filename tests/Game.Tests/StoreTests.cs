/*
 * Drives the store through scripted GameRun commands and checks the screen text, the saved values
 * in Prefs and the error count. Each test opens the store with OpenStore. A purchase stays pending
 * after its Yes until EL_PurchaseManager answers it or it ends on its own, and its state is saved
 * under the Products_Purchase_000 keys. A result that was saved but not yet shown appears at the
 * next start.
 */
using System;
using System.IO;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Starts a player past the tutorial who has had today's daily bonus, with the other saved values given
	/// (type TAB key TAB value), and opens the store from the main menu.
	/// </summary>
	private static GameRun OpenStore(params string[] iPrefs)
	{
		GameRun lRun = GameRun.StartVeteran(iPrefs);
		// Start leads to the main menu and Soul opens the store; the waits let each screen finish
		// opening before the next tap.
		lRun.Run("wait 3", "tap Start", "wait 2", "tap Soul", "wait 0.3");
		return lRun;
	}

	//============================================================
	// Purchase
	//============================================================
	[Fact]
	public void ABuyIsAnsweredCancelledAndChangesNothing()
	{
		GameRun lRun = OpenStore();
		// Tapping Buy puts Dialog_Common over the store to ask for confirmation, so the purchase
		// has not started before Yes.
		string lStore = lRun.Run("screen", "tap Product_1/Buy", "wait 0.3", "screen");
		Assert.Contains("menus: Menu_Main, Menu_Store, Dialog_Common\n", lStore);
		Assert.Contains("Menu_Store/ProductArray/Product_5/Name: 広告の削除", lStore);
		Assert.Contains("Dialog_Common/Message: 3,000ソウルを購入しますか？", lStore);

		// Nothing answers the pending purchase here, so within the 1.5 second wait it ends as
		// Cancelled, saved at index 000.
		string lAnswer = lRun.Run("tap Yes", "wait 1.5", "screen");
		Assert.Contains("Dialog_Purchase/Message: 3,000ソウルの購入をキャンセルしました。", lAnswer);
		Assert.Contains("banner ad: shown", lAnswer);
		Assert.Contains("string\tProducts_Purchase_000_State\tCancelled", lRun.Prefs);

		// OK closes the result and escape leaves the store; the soul total and the ad flag are
		// still 0, so the cancelled purchase changed nothing.
		Assert.Contains("menus: Menu_Main\n", lRun.Run("tap OK", "wait 0.3", "key escape", "wait 0.3", "screen", "quit"));
		Assert.Contains("int\tPL_AccumulatedSoul\t0", lRun.Prefs);
		Assert.Contains("int\tIsReleaseAd\t0", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void APaidSoulPackAddsItsCountAndPaidAdRemovalHidesTheBanner()
	{
		GameRun lRun = OpenStore();
		lRun.Run("tap Product_0/Buy", "wait 0.3", "tap Yes", "wait 0.3");
		// The call must return true for the pending purchase to be answered as paid; Product_0
		// then raises the soul total from 0 to 1000.
		Assert.True((bool)lRun.Call("EL_PurchaseManager", "AnswerPendingAsPaid"));
		Assert.Contains("Dialog_Purchase/Message: 1,000ソウルを購入しました。", lRun.Run("wait 0.3", "screen"));
		Assert.Contains("int\tPL_AccumulatedSoul\t1000", lRun.Prefs);

		// Product_5 is the ad removal, which sets IsReleaseAd to 1 and hides the banner.
		lRun.Run("tap OK", "wait 0.3", "tap Product_5/Buy", "wait 0.3", "tap Yes", "wait 0.3");
		Assert.True((bool)lRun.Call("EL_PurchaseManager", "AnswerPendingAsPaid"));
		string lAd = lRun.Run("wait 0.3", "screen");
		Assert.Contains("Dialog_Purchase/Message: 広告の削除を購入しました。", lAd);
		Assert.Contains("banner ad: hidden", lAd);
		Assert.Contains("int\tIsReleaseAd\t1", lRun.Prefs);

		// A second tap on Product_5 is refused before any confirmation because it is already
		// bought.
		string lAgain = lRun.Run("tap OK", "wait 0.3", "tap Product_5/Buy", "wait 0.3", "screen");
		Assert.Contains("Dialog_Common/Message: すでに購入済みです。", lAgain);
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Refusals
	//============================================================
	[Fact]
	public void ABuyIsRefusedWhileOneIsUnderWayWhenSoulWouldOverflowAndWhenTheStoreIsOff()
	{
		GameRun lRun = OpenStore();
		// Product_0 is left pending after Yes, so the Buy on Product_1 is refused while it is
		// under way.
		string lBusy = lRun.Run("tap Product_0/Buy", "wait 0.3", "tap Yes", "wait 0.3", "tap Product_1/Buy", "wait 0.3", "screen");
		Assert.Contains("Dialog_Common/Message: 購入処理中です。しばらくお待ちください。", lBusy);
		// After closing the refusal, the wait lets the pending purchase end, and its result dialog
		// is closed through the OK button's full path.
		lRun.Run("tap OK", "wait 1", "tap Dialog_Purchase/Buttons/OK", "wait 0.3");

		object lPack = lRun.Call("Products", "GetProduct", "grimreaper_soul_005");
		// Reflection raises the pack's Count to 999999999. The test relies on Product_4 being this
		// pack, so buying it would push the soul total past what can be held, and it is refused.
		lPack.GetType().GetField("Count").SetValue(lPack, 999999999);
		Assert.Contains("Dialog_Common/Message: これ以上ソウルを持てません。", lRun.Run("tap Product_4/Buy", "wait 0.3", "screen"));

		// With purchasing switched off, even Product_0, which was bought before, is refused.
		lRun.Call("EL_PurchaseManager", "SetEnable", false);
		string lOff = lRun.Run("tap OK", "wait 0.3", "tap Product_0/Buy", "wait 0.3", "screen");
		Assert.Contains("Dialog_Common/Message: 現在、購入できません。", lOff);
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Results kept over a restart, Restore
	//============================================================
	[Fact]
	public void AResultSavedUnshownIsShownAtTheNextStart()
	{
		// Each run gets its own temporary file, so no saved values leak between tests.
		string lPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		// Saves one unshown purchase result with the state Failed; the answered language question
		// lets the title come up directly.
		File.WriteAllText(lPath, "int\tIsLanguageQuestion\t1\nint\tProducts_PurchaseCount\t1\n"
			+ "string\tProducts_Purchase_000_ID\tgrimreaper_soul_001\nstring\tProducts_Purchase_000_State\tFailed\n");
		GameRun lRun = new GameRun(lPath);
		string lTitle = lRun.Run("wait 3", "screen");
		Assert.Contains("Dialog_Purchase/Message: 1,000ソウルの購入に失敗しました。", lTitle);
		// Once the result is shown, it is removed and the purchase count drops from 1 to 0.
		Assert.Contains("int\tProducts_PurchaseCount\t0", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void RestoreAsksFirstAndYesAsksTheStore()
	{
		GameRun lRun = OpenStore();
		Assert.Contains("Dialog_Common/Message: 購入履歴を復元しますか？", lRun.Run("tap Restore", "wait 0.3", "screen"));
		// Yes closes the question and returns to the store, with no result dialog within half a
		// second.
		Assert.Contains("menus: Menu_Main, Menu_Store\n", lRun.Run("tap Yes", "wait 0.5", "screen"));
		Assert.Equal(0, lRun.Errors);
	}
}
