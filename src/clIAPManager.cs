/*
 * Wraps the OpenIAB billing library for a single non-consumable product that removes ads. Awake
 * subscribes to the library's events and Start initializes it. A billing-supported event triggers
 * an inventory query, whose result grants any owned product and is kept for price lookups. Menu
 * code starts a purchase or restore with a callback, and the pending callback, status and message
 * live in one shared transaction record. The matching success or failure event reports back
 * through that record and clears it, and the same start and end steps drive a small state machine
 * that Update uses to show and dismiss a waiting popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using OnePF;


public class clIAPManager : MonoBehaviour
{
    /// <summary>
    /// Result codes passed as the first argument of every transaction callback; purchase, consume
    /// and restore outcomes share them.
    /// </summary>
    public const int cRESULT_OK = 1;
    public const int cRESULT_FAILED = 2;

    /// <summary>
    /// Category and product numbers are the inputs mGetProductSKU maps to store SKUs; a product
    /// number only has meaning within its category.
    /// </summary>
    public const int cSHOP_CATEGORY_CONSUMABLES = 0;
    public const int cSHOP_CATEGORY_LIFETIME = 1;

    public const int cSHOP_PRODUCT_NOADS = 0;

    /// <summary>
    /// Diagnostic text overwritten by many billing events with the last SKU, error or inventory
    /// string; nothing in this class reads it back.
    /// </summary>
    public string pLabel = string.Empty;


    /// <summary>
    /// Messages stored into the transaction record by the outcome handlers.
    /// </summary>
    private readonly string cSTATUS_MSG_PURCHASING = "Product purchasing...";
    private readonly string cSTATUS_MSG_PURCHASED = "Product purchased!";
    private readonly string cSTATUS_MSG_FAILED = "Transaction failed!";
    private readonly string cSTATUS_MSG_RESTORE = "Products restored!";

    /// <summary>
    /// Identifies the product of the current purchase; its category and ID are what callbacks
    /// receive, and an empty SKU means no store product matches.
    /// </summary>
    public struct stProduct
    {
        public int pCategory;
        public int pID;

        public string pSKU;
    }

    public enum enTransaction
    {
        None,
        Purchasing,
        Purchased,
        Failed,
        Restoring,
        Restored
    }

    /// <summary>
    /// Shared record of the single pending transaction; mTransactionStart fills it and
    /// mTransactionEnd clears it, so a second start before an end replaces the first caller's
    /// callback.
    /// </summary>
    public struct stTransaction
    {
        public Action<int, int, int> pCallback;
        public enTransaction pStatus;

        public string pMsg;
    }

    /// <summary>
    /// Popup steps consumed by Update: FadeIn requests the popup once and moves to PopUp, which
    /// waits until FadeOut dismisses it and returns to Null.
    /// </summary>
    public enum enPrgCtrl
    {
        Null,
        FadeIn,
        PopUp,
        FadeOut
    }

    /// <summary>
    /// Set in mInitiate; it stays null until Start runs, so a SKU lookup before then yields null,
    /// which mPurchaseProduct treats as no product.
    /// </summary>
    private string SKU_NOADS;

    private enPrgCtrl pPrgCtrl;

    private stTransaction pTransaction;

    private stProduct pProduct;

    /// <summary>
    /// Handle returned by the popup manager in FadeIn and passed back to dismiss that same popup.
    /// </summary>
    private int pPopUpID;

	/// <summary>
	/// Last inventory from a successful query; null until then, which makes mGetProductPrice return
	/// an empty string.
	/// </summary>
	OnePF.Inventory pInventory;

    /// <summary>
    /// Registers the no-ads SKU and the store public key with the library; it runs from Start,
    /// after Awake has attached the event handlers, so the billing events that follow
    /// initialization reach this object.
    /// </summary>
    private void mInitiate()
    {
        SKU_NOADS = "com.telbetor.slowdown.noads";
        string[] skus = { SKU_NOADS };

        var keyPart1 = "YOUR_GOOGLE_PLAY_LICENSE_KEY_PART_1";
        var keyPart2 = "YOUR_GOOGLE_PLAY_LICENSE_KEY_PART_2";
        // The two parts are concatenated into the single key handed to the library for the Google
        // store entry.
        var publicKey = keyPart1 + keyPart2;

		Options opt = new Options();
		// Asks the library to verify purchases, using the key given in storeKeys for the Google
		// store.
		opt.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		opt.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, publicKey } };

		OpenIAB.init(opt);
    }

    /// <summary>
    /// Maps a category and product to a SKU string; only the lifetime category with the no-ads
    /// product has one. For example (cSHOP_CATEGORY_LIFETIME, cSHOP_PRODUCT_NOADS) = (1, 0) returns
    /// SKU_NOADS, while (0, 0) or (1, 5) fall through to an empty string.
    /// </summary>
    private string mGetProductSKU(int aCategory, int aProduct)
    {
        switch (aCategory)
        {
            // Consumables have no SKUs here, so this case breaks to the empty result.
            case cSHOP_CATEGORY_CONSUMABLES:
                {
                    break;
                }

            case cSHOP_CATEGORY_LIFETIME:
                {
                    switch (aProduct)
                    {
                        case cSHOP_PRODUCT_NOADS:
                            {
                                return SKU_NOADS;
                            }
                    }
                    break;
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// Records the requested product before any store call, so later callbacks can report its
    /// category and ID even though store events only carry a SKU.
    /// </summary>
    private void mSetProduct(int aCategory, int aProduct)
    {
        pProduct.pID = aProduct;
        pProduct.pCategory = aCategory;
        pProduct.pSKU = mGetProductSKU(aCategory, aProduct);
    }

	/// <summary>
	/// Returns the store's formatted price for a product, or an empty string when no inventory has
	/// arrived yet, the product has no SKU, or the inventory holds no details for it.
	/// </summary>
	public string mGetProductPrice(int aCategory, int aProduct){

		string lSKU = mGetProductSKU( aCategory, aProduct );
		string lPrice = string.Empty;
		if ( this.pInventory != null ){

			OnePF.SkuDetails _SkuDetail = this.pInventory.GetSkuDetails( lSKU );
			lPrice = _SkuDetail != null ? _SkuDetail.Price : lPrice;
		}

		return lPrice;

	}

    /// <summary>
    /// Grants the effect of an owned SKU: for the no-ads SKU it sets the profile flag and saves at
    /// once so the grant persists; any other SKU is only logged. New purchases, consumes, inventory
    /// queries and restores all call it, so it may run repeatedly for the same SKU.
    /// </summary>
    private void mApplyPurchase(string aSKU)
    {
        pLabel = "ApplyPurchase: " + aSKU;

        if (String.CompareOrdinal(aSKU, SKU_NOADS) == 0)
        {
            clGameRefs.pProfileManager.mSetNoAds();
            clGameRefs.pProfileManager.mSaveData();
        }
        else
        {
            Debug.LogWarning("Unknown SKU: " + aSKU);
        }
    }

    private void mTransactionStart(Action<int, int, int> aCallback)
    {
        // Stores the caller's callback and, below, sets FadeIn so the next Update shows the
        // waiting popup.
        pTransaction.pCallback = aCallback;
        pTransaction.pStatus = enTransaction.Purchasing;
        pTransaction.pMsg = cSTATUS_MSG_PURCHASING;

        pPrgCtrl = enPrgCtrl.FadeIn;
    }

    private void mTransactionStatus(enTransaction aStatus, string aMsg)
    {
        pTransaction.pStatus = aStatus;
        pTransaction.pMsg = aMsg;
    }

    private void mTransactionCallback(int aResult)
    {
        // Reports the outcome with the category and ID from pProduct; during a restore that is
        // whatever mSetProduct last stored, or zeros if no purchase was ever started. Nothing is
        // called when no callback is pending.
        if (pTransaction.pCallback != null)
            pTransaction.pCallback(aResult, pProduct.pCategory, pProduct.pID);
    }

    private void mTransactionEnd()
    {
        // Clearing the callback means a later duplicate event finds nothing to call; FadeOut makes
        // Update dismiss the popup.
        pTransaction.pCallback = null;
        pTransaction.pStatus = enTransaction.None;
        pTransaction.pMsg = string.Empty;

        pPrgCtrl = enPrgCtrl.FadeOut;
    }

    /// <summary>
    /// test the transactions
    /// </summary>
    /// <param name="aSKU"></param>
    public void mTransactionTest(string aSKU)
    {
        // Bypasses mSetProduct and mTransactionStart, so no popup opens and no callback is
        // pending; outcomes still reach the event handlers below.
        OpenIAB.purchaseProduct(aSKU);
    }

    /// <summary>
    /// Purchase entry point: the SKU is resolved first, and when it is null or empty nothing starts
    /// and the callback is never invoked, so callers get no failure report for unknown products.
    /// </summary>
    public void mPurchaseProduct(int aCategory, int aProduct, Action<int, int, int> aCallback)
    {
        mSetProduct(aCategory, aProduct);

        if (!String.IsNullOrEmpty(pProduct.pSKU))
        {
            mTransactionStart(aCallback);

            OpenIAB.purchaseProduct( pProduct.pSKU );
        }
    }

    public void mRestoreTransactions(Action<int, int, int> aCallback)
    {
        // A restore with a callback shows the waiting popup; OnTransactionRestored applies each
        // restored SKU and OnRestoreSucceeded or OnRestoreFailed ends the transaction.
        mTransactionStart(aCallback);

        OpenIAB.restoreTransactions();
    }

    /// <summary>
    /// Starts a restore without filling the transaction record; restored SKUs are still applied,
    /// and the end handlers find no callback to call.
    /// </summary>
    public void mRestoreTransactions()
    {
        OpenIAB.restoreTransactions();
    }

	public void mQueryInventory()
	{
		// Queries without a SKU list; the result arrives in OnQueryInventorySucceededEvent like
		// the query made at startup.
		OpenIAB.queryInventory();
	}

    #region callbacks

    /// <summary>
    /// Subscriptions are made in Awake, which Unity runs before Start, so they exist before
    /// mInitiate initializes the library; OnDestroy removes each one again.
    /// </summary>
    void Awake()
    {
        // Add event binds
        OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
    }

    // Use this for initialization
    void Start()
    {
		this.pInventory = null;
        mInitiate();
    }

    /// <summary>
    /// Runs the popup steps once per frame; FadeIn requests the popup only once because the state
    /// moves to PopUp in the same step.
    /// </summary>
    void Update()
    {
        switch (pPrgCtrl)
        {
            case enPrgCtrl.FadeIn:
                {
                    pPopUpID = clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(clGUIGlobals.POPUP_IDX.POPUP_IDX_IN_PURCHASE, clLocStrings.cLST_POPUP_TITLE_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_CONNECTING_TO_THE_STORE[clGameData.pLocalization.pLanguageIdx]);
                    pPrgCtrl = enPrgCtrl.PopUp;
                    break;
                }
            case enPrgCtrl.PopUp:
                {
                    break;
                }
            case enPrgCtrl.FadeOut:
                {
                    clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(pPopUpID);
                    pPrgCtrl = enPrgCtrl.Null;
                    break;
                }
        }
    }

    void OnDestroy()
    {
        // Remove event bindings
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailedEvent;
        OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
    }

    /// <summary>
    /// 	Receives if billing is supported
    /// </summary>
    void OnBillingSupportedEvent()
    {
        Debug.Log("OnBillingSupportedEvent");
		// Once billing is available the inventory for the no-ads SKU is queried, which applies an
		// already owned no-ads product at startup without any user action.
		OpenIAB.queryInventory(new[] { SKU_NOADS });
    }

    /// <summary>
    /// 	Receives if billing is not supported
    /// </summary>
    void OnBillingNotSupportedEvent(string error)
    {
        Debug.Log("OnBillingNotSupportedEvent: " + error);
    }

    /// <summary>
    /// 	Receives the query inventory.
    /// </summary>
    void OnQueryInventorySucceededEvent(OnePF.Inventory inventory)
    {
        Debug.Log("OnQueryInventorySucceededEvent: " + inventory);
        // A null inventory changes nothing, leaving the previously stored inventory in place.
        if (inventory != null)
        {
            // Each owned SKU listed here is sent for consumption; the result arrives in the
            // consume handlers, which also end any pending transaction.
            string[] skusToConsume = {};

            foreach (var sku in skusToConsume)
            {
                var purchase = inventory.GetPurchase(sku);

                if (purchase != null)
                {
                    OpenIAB.consumeProduct(purchase);
                    Debug.Log("Consumable Purchased: " + sku);
                }
            }

			// Owned non-consumables are applied on every successful query, so the profile is saved
			// each time this runs while the no-ads product is owned.
			string[] skuToApply = {SKU_NOADS};
            foreach (var sku in skuToApply)
            {
                var purchase = inventory.GetPurchase(sku);

                if (purchase != null)
                {
                    mApplyPurchase(sku);
                    
                    Debug.Log("NonConsumable Purchased: " + sku);
                }
            }
            pLabel = inventory.ToString();
			// Stored after ownership is applied; mGetProductPrice reads it.
			this.pInventory = inventory;
        }
    }

    /// <summary>
    /// 	Receives the query inventory error.
    /// </summary>
    void OnQueryInventoryFailedEvent(string error)
    {
        Debug.Log("OnQueryInventoryFailedEvent: " + error);

        pLabel = error;
    }

    /// <summary>
    /// 	Receives purchase id if success
    /// </summary>
    void OnPurchaseSucceededEvent(Purchase purchase)
    {
        // Only the no-ads SKU completes the transaction, in the order status, grant, callback with
        // cRESULT_OK, then end, so the profile is saved before the caller reacts. Other SKUs are
        // logged and fall through, leaving any pending transaction and popup state as they are.
        if (String.CompareOrdinal(purchase.Sku, SKU_NOADS) == 0)
        {
            mTransactionStatus(enTransaction.Purchased, cSTATUS_MSG_PURCHASED);
            mApplyPurchase(SKU_NOADS);
            mTransactionCallback(cRESULT_OK);
            mTransactionEnd();
            return;
        }
        else
        {
            Debug.LogWarning("Unknown SKU: " + purchase.Sku);
        }

        Debug.Log("OnPurchaseSucceededEvent: " + purchase.Sku);
        pLabel = "PURCHASED:" + purchase.ToString();
    }

    /// <summary>
    /// 	Receives purchase error
    /// </summary>
    void OnPurchaseFailedEvent(int errorCode, string errorMessage)
    {
        // Any purchase failure, whatever its error code, reports cRESULT_FAILED and ends the
        // transaction.
        mTransactionStatus(enTransaction.Failed, cSTATUS_MSG_FAILED);
        mTransactionCallback(cRESULT_FAILED);
        mTransactionEnd();

        Debug.Log("OnPurchaseFailedEvent: " + errorMessage);
        pLabel = "Purchase Failed: " + errorMessage;
    }


	/// <summary>
	/// 	Receives consume id if success
	/// </summary>
	void OnConsumePurchaseSucceededEvent(Purchase purchase)
	{
		// Applies the consumed SKU, where only no-ads has an effect, then reports success with the
		// product stored by mSetProduct.
		mApplyPurchase(purchase.Sku);
		mTransactionStatus(enTransaction.Purchased, cSTATUS_MSG_PURCHASED);
		mTransactionCallback(cRESULT_OK);
		mTransactionEnd();

		Debug.Log("OnConsumePurchaseSucceededEvent: " + purchase);
		pLabel = "Consumed: " + purchase.ToString();
	}

	/// <summary>
	/// 	Receives consume error
	/// </summary>
	void OnConsumePurchaseFailedEvent(string error)
	{
		mTransactionStatus(enTransaction.Failed, cSTATUS_MSG_FAILED);

		mTransactionCallback(cRESULT_FAILED);
		mTransactionEnd();

		Debug.Log("OnConsumePurchaseFailedEvent: " + error);
		pLabel = "Consume Failed: " + error;
	}

    void OnTransactionRestored(string sku)
    {
        // Called once per restored SKU; it only grants the SKU and leaves the transaction open for
        // OnRestoreSucceeded.
        mApplyPurchase(sku);

        Debug.Log("Transaction restored: " + sku);
    }

    void OnRestoreSucceeded()
    {
        // Reports cRESULT_OK without checking whether any SKU was restored, then dismisses the
        // popup.
        mTransactionStatus(enTransaction.Restored, cSTATUS_MSG_RESTORE);
        mTransactionCallback(cRESULT_OK);
        mTransactionEnd();

        Debug.Log("Transactions restored successfully");
    }

    void OnRestoreFailed(string error)
    {
        // Reports failure and dismisses the popup; SKUs already granted by OnTransactionRestored
        // stay granted.
        mTransactionStatus(enTransaction.Failed, cSTATUS_MSG_FAILED);
        mTransactionCallback(cRESULT_FAILED);
        mTransactionEnd();

        Debug.Log("Transaction restore failed: " + error);
    }

    #endregion
}
