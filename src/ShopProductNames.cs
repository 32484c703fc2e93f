using UnityEngine;

/// <summary>
/// Shop products; the int value is a product's order in Purchaser (SpecialOfferPopup reads the
/// prices of 5 and 10), so keep this order.
/// </summary>
public enum ShopProductNames
{
    SpecialOffer,
    RookiePack,
    InvestorPack,
    ManagerPack,
    TycoonPack,
    UltimateMogulPack,
    RookiePackHC,
    InvestorPackHC,
    ManagerPackHC,
    TycoonPackHC,
    UltimateMogulPackHC
}
