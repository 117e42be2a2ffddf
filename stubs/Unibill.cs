// Stand-in for the Unibill billing SDK: reads the inventory resource, and answers every purchase
// unpaid (onPurchaseFailed) unless a test's own call lets the next one complete.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem {
	public string Id, name, isoCurrencySymbol;
	public decimal priceInLocalCurrency;
	public override string ToString() { return Id; }
}

public class PurchaseEvent {
	public PurchasableItem PurchasedItem;
	public string Receipt;
}

public static class Unibiller {
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled, onPurchaseFailed, onPurchaseDeferred;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
	public static PurchasableItem[] AllPurchasableItems;
	static bool paid;
	static Dictionary<string, int> counts = new Dictionary<string, int>();

	/// <summary>
	/// Always reports SUCCESS, where the real biller can report errors.
	/// </summary>
	public static void Initialise() {
		TextAsset inventory = (TextAsset)Resources.Load("unibillInventory.json");
		AllPurchasableItems = JsonSerializer.Deserialize<PurchasableItem[]>(inventory.text, new JsonSerializerOptions { IncludeFields = true });
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>Only a test calls this: the next purchase is paid.</summary>
	public static void LetNextPurchaseComplete() { paid = true; }

	/// <summary>
	/// developerPayload is ignored, and onPurchaseCancelled, onPurchaseDeferred and
	/// onDownloadProgressedEvent are never raised, where the real biller reports what the store
	/// answers.
	/// </summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload) {
		if (!paid) {
			if (onPurchaseFailed != null) onPurchaseFailed(item);
			return;
		}
		paid = false;
		counts[item.Id] = GetPurchaseCount(item) + 1;
		if (onPurchaseCompleteEvent != null)
			onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = item, Receipt = item.Id + "-" + counts[item.Id] });
	}

	public static int GetPurchaseCount(PurchasableItem item) { int n; counts.TryGetValue(item.Id, out n); return n; }

	public static void restoreTransactions() { if (onTransactionsRestored != null) onTransactionsRestored(true); }

	public static void Reset() {
		onBillerReady = null; onTransactionsRestored = null; onPurchaseCompleteEvent = null; onDownloadProgressedEvent = null;
		onPurchaseCancelled = onPurchaseFailed = onPurchaseDeferred = null;
		paid = false;
		counts.Clear();
	}
}
