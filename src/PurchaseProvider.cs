/*
 * Grants the content for completed purchases by listening to the purchase helper's completion
 * event. Subscribe and Unscribe attach and detach the handler on the GameManager's helper. The
 * handler turns the product id back into a purchase type and unlocks packs, turns off ads or fills
 * the item count to match.
 */
using EscapeEngine;

public class PurchaseProvider
{
    public void Subscribe()
    {
        // Removing before adding means repeated Subscribe calls leave one handler attached, since
        // delegates for the same method on the same instance compare equal.
        GameManager.Instance.PurchaseHelper.OnPurchaseCompleteEvent -= new PurchaseHelper.OnPurchaseComplete(HandleOnPurchaseCompleteEvent);
        GameManager.Instance.PurchaseHelper.OnPurchaseCompleteEvent += new PurchaseHelper.OnPurchaseComplete(HandleOnPurchaseCompleteEvent);
    }

    public void Unscribe()
    {
        GameManager.Instance.PurchaseHelper.OnPurchaseCompleteEvent -= new PurchaseHelper.OnPurchaseComplete(HandleOnPurchaseCompleteEvent);
    }

    private void HandleOnPurchaseCompleteEvent(string purchaseID)
    {
        PurchaseIDType purchase = EscapeEngine.GameManager.Instance.PurchaseHelper.GetPurchaseIDTypeFromID(purchaseID);

        // Pack4 and Default fall through with no effect; AllPacks unlocks packs 1 to 3 and also
        // turns ads off.
        switch (purchase)
        {
            case PurchaseIDType.Pack1:
                PackConfigManager.Instance.UnlockPack(1);
                break;
            case PurchaseIDType.Pack2:
                PackConfigManager.Instance.UnlockPack(2);
                break;
            case PurchaseIDType.Pack3:
                PackConfigManager.Instance.UnlockPack(3);
                break;
            case PurchaseIDType.AllPacks:
                PackConfigManager.Instance.UnlockPack(1);
                PackConfigManager.Instance.UnlockPack(2);
                PackConfigManager.Instance.UnlockPack(3);
                EscapeEngine.GameManager.Instance.bIsAdsEnabled = false;
                break;
            case PurchaseIDType.RemoveAds:
                EscapeEngine.GameManager.Instance.bIsAdsEnabled = false;
                break;
            case PurchaseIDType.BuyItem:
                // Buying items fills the collection at once by setting the collected count to the
                // maximum.
                EscapeEngine.GameManager.Instance.CollectedItemsCount = EscapeEngine.GameManager.Instance.MaxItemsCount;
                break;
        }
    }
}
