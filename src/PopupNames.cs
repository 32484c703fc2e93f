using UnityEngine;

/// <summary>
/// Popup prefab names under Resources/Popups, used as strings through ToString.
/// </summary>
public enum PopupNames
{
    ParentPopup,
    InterstitialPopup,
    DailyRewardsPopup,
    FuelPopup,
    ShopCoinsPopup,
    ShopHardCurrencyPopup,
    SpecialOfferPopup,
    NotEnoughHardCurrencyPopup,
    NotEnoughMoneyPopup,
    DeliveryNowVehiclePopup,
    BuyVehiclePopup,
    BuyConfirmationPopup,
    SelectControlsPopup,
    LevelCompletePopup,
    LevelFailedPopup,
    WrongWayPopup,
    PresentGaragePopup,
    RatePopup,
    TextPopup
}
