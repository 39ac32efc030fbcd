/// <summary>
/// Purchase kinds; Default is zero, the value of an unset field.
/// </summary>
public enum PurchaseIDType
{
    Default,
    Pack1,
    Pack2,
    Pack3,
    Pack4,
    AllPacks,
    RemoveAds,
    BuyItem
}
