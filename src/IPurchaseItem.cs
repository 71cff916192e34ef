/// <summary>
/// Told when the store has taken the payment for a product, then when the product is consumed.
/// </summary>
public interface IPurchaseItem
{
    void OnPurchaseSucceeded(string sku);
    void OnConsumePurchaseSucceeded(string sku);
}
