// Stand-in for the game's in-app purchase plug-in (EL_PurchaseManager, in front of the phone's store).
// The store here never takes money: a purchase request is answered unpaid (cancelled) about a second later, and a
// restore finds nothing to restore. Only a test's own call (AnswerPendingAsPaid) makes the pending purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EL_PurchaseManager
{
	private const float ANSWER_SECONDS = 1.0f;

	public static Action<string> PurchaseSucceededEvent;
	public static Action<string> PurchaseCancelledEvent;
	public static Action<string> PurchaseRefundedEvent;
	public static Action<string> PurchaseFailedEvent;
	public static Action RestoreTransactionSucceededEvent;
	public static Action RestoreTransactionFailedEvent;

	private static bool sIsEnable;
	private static bool sIsRegistering;
	private static readonly HashSet<string> sProducts = new HashSet<string>();
	private static string sPendingID;
	private static float sAnswerTime;

	public static void SetEnable(bool iIs)
	{
		sIsEnable = iIs;
		Engine.sFrameCallbacks.Remove(Answer);
		if(iIs) { Engine.sFrameCallbacks.Add(Answer); }
	}

	/// Purchases can be asked for: the store is on and products are registered.
	public static bool IsPurchase()
	{
		return sIsEnable && !sIsRegistering && sProducts.Count > 0;
	}

	public static bool IsPurchasingProcess()
	{
		return sPendingID != null;
	}

	public static bool RegisterProductBegin()
	{
		if(!sIsEnable) { return false; }
		sIsRegistering = true;
		sProducts.Clear();
		return true;
	}

	public static void RegisterProduct_Consumable(string iProductID) { sProducts.Add(iProductID); }
	public static void RegisterProduct_NonConsumable(string iProductID) { sProducts.Add(iProductID); }
	public static void RegisterProductEnd() { sIsRegistering = false; }

	public static bool RequestPurchase(string iProductID)
	{
		if(!IsPurchase() || IsPurchasingProcess() || !sProducts.Contains(iProductID)) { return false; }
		sPendingID = iProductID;
		sAnswerTime = Time.realtimeSinceStartup + ANSWER_SECONDS;
		return true;
	}

	public static void RestoreTransactions()
	{
		if(RestoreTransactionSucceededEvent != null) { RestoreTransactionSucceededEvent(); }
	}

	/// For tests only: the pending purchase is paid for. False when none is pending.
	public static bool AnswerPendingAsPaid()
	{
		if(sPendingID == null) { return false; }
		string lID = sPendingID;
		sPendingID = null;
		if(PurchaseSucceededEvent != null) { PurchaseSucceededEvent(lID); }
		return true;
	}

	private static void Answer()
	{
		if(sPendingID == null || Time.realtimeSinceStartup < sAnswerTime) { return; }
		string lID = sPendingID;
		sPendingID = null;
		if(PurchaseCancelledEvent != null) { PurchaseCancelledEvent(lID); }
	}
}
