/*
 * Drives the store and options screens through Boot clicks and screen text, then checks the save's
 * currency and DLC ownership and that the engine logged no errors. Whether a payment goes through
 * is set by the static StandardPurchasingModule.payments seam. Left unset, a purchase ends in the
 * declined-payment popup; set to PayingStore, purchases succeed. Dispose clears the seam so a
 * paying decider cannot carry over into later tests.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The store sells DLC and currency through the billing stand-in; Options restores purchases.
public class StoreTests : GameTest
{
    // A store that takes every payment: only tests use the billing stand-in's seam.
    class PayingStore : IPaymentDecider
    {
        /// <summary>
        /// Accepts any product, so every purchase made while this decider is installed succeeds.
        /// </summary>
        public bool Pay(Product product)
        {
            return true;
        }
    }

    public override void Dispose()
    {
        // The seam is static and shared by all tests in the process, so it has to be reset here.
        StandardPurchasingModule.payments = null;
        base.Dispose();
    }

    [Fact]
    public void UnpaidPurchaseEndsInTheErrorPopup()
    {
        BootToMainMenu();
        Go("Store", UIController.State.InStore);
        Boot.Click(Localization.Get("STR_MTX_TOMB_KINGS"));

        // The popup text is the error string, a newline, then the failure reason, which string
        // concatenation renders as its enum member name.
        Assert.Contains(Localization.Get("STR_PURCHASE_ERROR") + "\n" + PurchaseFailureReason.PaymentDeclined, Boot.Look());
        Assert.Null(GameObject.Find("MTX"));
        Assert.False(Save.HasDLC(PurchaseManager.kTombKings));
        Boot.Click("No");
        Assert.Equal(0, Save.Currency);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void PaidPurchasesGrantCurrencyAndDlcAndOwnedDlcLeavesTheStore()
    {
        StandardPurchasingModule.payments = new PayingStore();
        BootToMainMenu();
        Go("Store", UIController.State.InStore);
        Boot.Click("BuyCurrency");
        // The expected amount is read from the catalogue entry whose Identifier is kWarpstoneXXS,
        // so changing that entry's Quantity needs no edit here.
        Assert.Equal(System.Array.Find(PurchaseManager.Products, p => p.Identifier == PurchaseManager.kWarpstoneXXS).Quantity, Save.Currency);
        Assert.Contains(Localization.Get("STR_RESTORE_PURCHASES_TITLE"), Boot.Look());
        Boot.Click("No");
        Boot.Click(Localization.Get("STR_MTX_OGRE_KINGDOM"));
        Assert.True(Save.HasDLC(PurchaseManager.kOgreKingdoms));
        Boot.Click("No");

        // Leaving and re-entering rebuilds the store list: the owned DLC is gone while the unowned
        // one is still listed.
        Go("Back", UIController.State.InMainMenu);
        Go("Store", UIController.State.InStore);
        Assert.DoesNotContain(Localization.Get("STR_MTX_OGRE_KINGDOM"), Boot.Look());
        Assert.Contains(Localization.Get("STR_MTX_TOMB_KINGS"), Boot.Look());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void RestoreAsksFirstThenClosesTheOverlay()
    {
        BootToMainMenu();
        Go("Options", UIController.State.InOptions);
        Boot.Click("RestorePurchases");
        Assert.Contains("[Yes]", Boot.Look());
        // Logged captures log output during the click; confirming must log RestorePurchases.
        Assert.Contains("RestorePurchases", Logged(() => Boot.Click("Yes")));

        Assert.Null(GameObject.Find("MTX"));
        Assert.DoesNotContain("[Yes]", Boot.Look());
        Assert.Equal(UIController.State.InOptions, State);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
