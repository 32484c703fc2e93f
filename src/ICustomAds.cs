/*
 * Ad provider contract pairing each ad kind with an availability check; reward results arrive
 * through a bool callback, and banners take a top or bottom position.
 */
using UnityEngine;
using UnityEngine.Events;

public interface ICustomAds
{

    void InitializeAds();

    bool IsRewardVideoAvailable();
    void ShowRewardVideo(UnityAction<bool> CompleteMethod);


    bool IsInterstitialAvailable();
    void ShowInterstitial();

    bool IsBannerAvailable();
    void ShowBanner(BannerPosition position);
    void HideBanner();
}
public enum BannerPosition
{
    POSITION_BOTTOM,
    POSITION_TOP
}
