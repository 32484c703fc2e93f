using UnityEngine;

/// <summary>
/// Shop products; the int value is a product's order in Purchaser, so keep this order.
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
