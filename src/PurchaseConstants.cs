/*
 * Holds store product identifiers and an iOS SKU as read-only static strings.
 */
using UnityEngine;

public class PurchaseConstants
{
    public static readonly string firstPackPurchaseID = "com.room8test.EscapeOffice.premiumpack1";
    public static readonly string secondPackPurchaseID = "com.room8test.EscapeOffice.premiumpack2";
    public static readonly string thirdPackPurchaseID = "com.room8test.EscapeOffice.premiumpack3";
    public static readonly string removeAdsPurchaseID = "com.room8test.EscapeOffice.removeads";
    public static readonly string allInPackPurchaseID = "com.room8test.EscapeOffice.allin";
    public static readonly string iOS_SKU = "TESTROOM8ESCAPEOFFICE";
}
