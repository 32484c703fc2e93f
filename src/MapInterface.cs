/*
 * Builds and runs the world map screen. Start loads the level table from a saved config file, and
 * its callback lays out one marker per car category on a free anchor under levelsHolder. Clicking
 * a marker records it as the selected level and opens an available or unavailable info popup. The
 * Play button, or a finished rewarded video, then calls Play, which parses the level number and
 * loads the in-game scene after a one-second delay. A repeating timer keeps the currency, daily
 * reward and fuel labels current. OnDestroy undoes the special-offer subscriptions made in Start
 * or EnableButtons, saves status and cancels pending invokes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MapInterface : GenericInterfaceController {
    /// <summary>
    /// Static, so it outlives each map instance: menu music is started once and not restarted on
    /// later visits until Play clears the flag.
    /// </summary>
    private static bool soundActive;

    /// <summary>
    /// Indexed by (int)requiredCategory in InstantiateLevelPrefab, so the order must follow the
    /// CarCategories enum; blockedCars has the same rule.
    /// </summary>
    public Sprite[] availableCars;
    public Sprite[] blockedCars;

    public GameObject levelPrefab;
    public Transform levelsHolder;

    AllLevelsRequirements allLevelRequirements;

    /// <summary>
    /// Reference size for the map, compared against a 1280x720 layout to give the scale factors:
    /// 2500/1280 = 1.953125 and 1243/720 ≈ 1.726.
    /// </summary>
    Vector2 worldSize = new Vector2(2500f, 1243f);

    /// <summary>
    /// Reset to 1 in Start and incremented by CheckForLevels for each marker placed.
    /// </summary>
    int mapIndex;

    [SerializeField] Text moneyText;
    [SerializeField] Text hardCurrencyText;
    public Text availableFuelText;
    public Text maxFuelText;
    public Text rewardText;
    /// <summary>
    /// Divisors used by ConvertPointFrom3DTo2D, set in Start before the config load is requested.
    /// </summary>
    float scaleFactorX;
    float scaleFactorY;
    float canvasScaleFactor;

    /// <summary>
    /// Conditions of every placed marker; ShowPopup finds the clicked one by levelName, which is
    /// also the marker's GameObject name.
    /// </summary>
    List<Conditions> mapLevels = new List<Conditions>();
    /// <summary>
    /// Every MapButton created, so DeselectButtons can clear all highlights.
    /// </summary>
    List<MapButton> mapButtons = new List<MapButton>();

    public InfoPopupProps availablePopup;
    public InfoPopupProps unavailablePopup;
    public GameObject playButtonGO;
    public UnityEngine.UI.Image videoRewardObject;
    public Sprite availableButton;
    public Sprite unavailableButton;
    public GameObject garrageButton;
    public GameObject garragePremiumButton;

    /// <summary>
    /// Static so another screen can read them: zeroed when an available level is selected, and set
    /// to a locked level's category and tier (upgrade value minus one) when an unavailable one is
    /// selected.
    /// </summary>
    public static int carCategory;
    public static int carTier;

    [SerializeField] GameObject specialOfferButton;
    [SerializeField] Text remainingTimeHours;
    [SerializeField] Text remainingTimeMinutes;
    [SerializeField] Text remainingTimeSeconds;

    /// <summary>
    /// The static selection is reset before base.Start runs, and the scale factors are computed
    /// before the level table is loaded.
    /// </summary>
    public override void Start() {
        Advertisements.Instance.HideBanner();
        if (!soundActive) {
            SoundLoader.AddFxSound(SoundNames.MenuMusic, true);
            soundActive = true;
        }

        // Checks pending vehicle deliveries before the map and its currency labels are built.
        GameManager.Instance.TimeDeliveryManager.CheckIfVehiclesAreDelivered();

        carCategory = 0;
        carTier = 0;
        mapIndex = 1;
        base.Start();
        scaleFactorX = worldSize.x / 1280f;
        scaleFactorY = worldSize.y / 720f;
        canvasScaleFactor = GameObject.Find("InterfaceCanvas").GetComponent<Canvas>().scaleFactor;

        GarageInterface.TriggerUpdateMoneyEvent();

        // The load completes through LevelPropertiesLoadComplete, which is the only path that
        // builds the markers.
        SaveManager.Instance.Load<AllLevelsRequirements>("GameConfig/AllLevelProperties", LevelPropertiesLoadComplete);

        // Both popups stay hidden until a marker is clicked.
        availablePopup.popup.SetActive(false);
        unavailablePopup.popup.SetActive(false);

        // Clears the rewarded-video flag so LoadInterstitial shows an ad unless a video is watched
        // during this visit.
        GameManager.Instance.VideoRewardManager.SetVideoRewardForLessDamageWasSeen(false);

        //unlock the button only after the player played the first levels
        if(GameStatus.LevelNumber < 3) {
            garrageButton.SetActive(false);
        }

        // Premium garage entry appears only from level 6; the regular garage appears from level 3.
        if (GameStatus.LevelNumber < 6) {
            garragePremiumButton.SetActive(false);
        }

        // When an offer is already running and was seen, the button is shown and the clock
        // handlers are attached; the digit labels stay hidden until the first tick fills them.
        if (!GameStatus.SpecialOfferExpire && GameStatus.SpecialOfferSeen) {
            remainingTimeHours.gameObject.SetActive(false);
            remainingTimeMinutes.gameObject.SetActive(false);
            remainingTimeSeconds.gameObject.SetActive(false);
            SpecialOfferManager.onClockUpdatedTimeSpam += UpdateSpecialOfferTime;
            SpecialOfferManager.onSpecialOfferExpire += SpecialOfferExpire;
            specialOfferButton.SetActive(true);
        } else {
            specialOfferButton.SetActive(false);
        }

        // Polls every 0.1 s from the first frame; OnDestroy's CancelInvoke stops it.
        InvokeRepeating("UpdateMoneyText", 0f, 0.1f);
    }

    /// <summary>
    /// Writes each clock part as two digits, e.g. 1 h 5 min 9 s gives "01", "05", "09"; Abs keeps a
    /// negative span from printing a minus sign.
    /// </summary>
    void UpdateSpecialOfferTime(System.TimeSpan clock) {
        remainingTimeHours.text = string.Format("{0:D2}", Mathf.Abs(clock.Hours));
        remainingTimeMinutes.text = string.Format("{0:D2}", Mathf.Abs(clock.Minutes));
        remainingTimeSeconds.text = string.Format("{0:D2}", Mathf.Abs(clock.Seconds));

        remainingTimeHours.gameObject.SetActive(true);
        remainingTimeMinutes.gameObject.SetActive(true);
        remainingTimeSeconds.gameObject.SetActive(true);
    }

    void SpecialOfferExpire() {
        specialOfferButton.SetActive(false);
    }

    /// <summary>
    /// Polled rather than event-driven, so the labels follow any change to GameStatus within 0.1 s.
    /// </summary>
    void UpdateMoneyText() {
        moneyText.text = GameStatus.TotalCoins.ToString();
        hardCurrencyText.text = GameStatus.TotalHardCurrency.ToString();

        //Daily Reward and Fuel
        if (GameStatus.CurrentDay < GameStatus.ConsecutiveDays) {
            // A CurrentDay behind ConsecutiveDays means a daily reward is waiting; the button
            // tutorial is offered once and only from level 3.
            rewardText.text = "OPEN";
            if(!GameManager.Instance.TutorialManagerRef.IsTutorialUsed(TutorialManager.TutorialTypes.DailyRewardButton_MapInterface) && GameStatus.LevelNumber >= 3) {
                GameManager.Instance.TutorialManagerRef.ActivateTutorial(TutorialManager.TutorialTypes.DailyRewardButton_MapInterface);
            }
        } else {
            // With nothing to claim, the label shows the countdown to the next day.
            rewardText.text = GameManager.Instance.DailyRewardManagerRef.GetReverseTimeToNextDay();
        }

        // Three fuel displays: unlimited refill hides the count, zero energy shows the refill
        // countdown, otherwise the current energy and the slot count are shown.
        if (GameStatus.UnlimitedRefill) {
            availableFuelText.gameObject.SetActive(false);
            maxFuelText.gameObject.SetActive(true);
            maxFuelText.text = "Unlimited";
        } else {
            if (GameStatus.Energy == 0) {
                availableFuelText.gameObject.SetActive(false);
                maxFuelText.gameObject.SetActive(true);
                maxFuelText.text = GameManager.Instance.EnergyManagerRef.GetReverseTimeToNextEnergy();
            } else {
                availableFuelText.gameObject.SetActive(true);
                maxFuelText.gameObject.SetActive(true);

                availableFuelText.text = GameStatus.Energy.ToString();
                maxFuelText.text = "\\" + GameStatus.EnergySlots;
            }
        }
    }

    /// <summary>
    /// The garage popup check runs on its own, but the rate, special-offer and normal branches form
    /// one chain, so one call loads at most one of those two popups, and base.EnableButtons with
    /// the interface tutorial runs only when neither popup was loaded.
    /// </summary>
    public override void EnableButtons() {
        if (!GameStatus.GarageSeen && GameStatus.LevelNumber > 5) {
            GameStatus.GarageSeen = true;
            AssetsLoader.Load(PopupNames.PresentGaragePopup.ToString(), this);
        }
        if (!GameStatus.RateSeen && GameStatus.LevelNumber > 4) {
            AssetsLoader.Load(PopupNames.RatePopup.ToString(), this);
            GameStatus.RateSeen = true;
        } else if (!GameStatus.SpecialOfferSeen && GameStatus.LevelNumber > 6) {
            AssetsLoader.Load(PopupNames.SpecialOfferPopup.ToString(), this);
            GameStatus.SpecialOfferSeen = true;
            // The offer is started here, the first time it is seen after level 6, and the same
            // handlers as in Start are attached so the button clock updates.
            GameManager.Instance.SpecialOfferManager.StartSpecialOffer();
            SpecialOfferManager.onClockUpdatedTimeSpam += UpdateSpecialOfferTime;
            SpecialOfferManager.onSpecialOfferExpire += SpecialOfferExpire;
            specialOfferButton.SetActive(true);
        } else {

            base.EnableButtons();
            GameManager.Instance.TutorialManagerRef.ShowInterfaceTutorial(gameObject.name);
        }
    }

    /// <summary>
    /// On a failed load an empty AllLevelsRequirements stands in so the map can still be built; the
    /// error message is logged.
    /// </summary>
    void LevelPropertiesLoadComplete(AllLevelsRequirements data, SaveResult result, string message) {
        if (result == SaveResult.Success) {
            allLevelRequirements = data;
        } else {
            allLevelRequirements = new AllLevelsRequirements();
            Debug.LogError(message);
        }

        // InitializeMap is deferred by 0.01 s rather than called inside the load callback.
        Invoke("InitializeMap", 0.01f);
    }

    /// <summary>
    /// Walks categories in enum order. An open category with an owned car places that car's next
    /// level as available and, after level 3, also the first locked car's next level as blocked; an
    /// open category without an owned car places only the locked car's level; a closed category
    /// places nothing.
    /// </summary>
    void InitializeMap() {
        foreach (CarCategories category in System.Enum.GetValues(typeof(CarCategories))) {
            Debug.Log(category);
            if (GameStatus.IsCategoryAvailable(category)) {
                CarUpgrades availableCar = GameStatus.GetAvailableCar(category);
                if (availableCar != CarUpgrades.NotAvailable) {
                    CheckForLevels(category, availableCar, true);

                    if (GameStatus.LevelNumber > 3) {
                        CarUpgrades firstLockedCar = GameStatus.GetFirstLockedCar(category);
                        if (firstLockedCar != CarUpgrades.NotAvailable) {
                            CheckForLevels(category, firstLockedCar, false);
                        }
                    }
                } else {
                    CarUpgrades firstLockedCar = GameStatus.GetFirstLockedCar(category);
                    if (firstLockedCar != CarUpgrades.NotAvailable) {
                        CheckForLevels(category, firstLockedCar, false);
                    }
                }
            } else {
                Debug.Log("categoria " + category + " e blocata ");
            }
        }
    }

    /// <summary>
    /// Picks the first requirement in config order that matches the category and upgrade and whose
    /// name is not yet played, so a car's levels are offered one after another in file order.
    /// </summary>
    void CheckForLevels(CarCategories category, CarUpgrades availableUpgrade, bool available) {
        Conditions level = allLevelRequirements.levelRequirements.FirstOrDefault(conditions => conditions.requiredCategory == category
        && conditions.requiredUpgrade == availableUpgrade
        && !GameStatus.GetPlayedLevels().Contains(conditions.levelName)
        );

        if (level != null) {
            Debug.Log("categoria " + category + " are masina " + availableUpgrade + " pt nivelul " + level.levelName + " si pozitia " + level.position);
            // World position is turned into map coordinates, then snapped to the nearest free
            // anchor.
            Transform pozOnCanvas = GetClosestPoint(ConvertPointFrom3DTo2D(level.position));

            Debug.Log(GameStatus.LevelNumber);
            // The first two levels each trigger their own map tutorial when their marker is
            // placed.
            if(GameStatus.LevelNumber == 1) {
                GameManager.Instance.TutorialManagerRef.ActivateTutorial(TutorialManager.TutorialTypes.Level0_MapInterface);
            }
            if (GameStatus.LevelNumber == 2) {
                GameManager.Instance.TutorialManagerRef.ActivateTutorial(TutorialManager.TutorialTypes.Level1_MapInterface);
            }

            // The level is recorded before the marker is built, so ShowPopup can find it by name.
            mapLevels.Add(level);
            InstantiateLevelPrefab(pozOnCanvas, available, level);
            mapIndex++;
        } else {
            Debug.Log("nu mai am nivele pt categoria " + category + " cu upgrade " + availableUpgrade);
        }
    }

    /// <summary>
    /// The marker is parented to the anchor with worldPositionStays false, so it sits in the
    /// anchor's local frame; its name is set to the level name, which ShowPopup and Play read back
    /// from the clicked button's parent.
    /// </summary>
    void InstantiateLevelPrefab(Transform poz, bool available, Conditions level) {
        GameObject go = Instantiate(levelPrefab, poz, false);
        go.name = level.levelName;

        Sprite sprite;
        if (available) {
            sprite = availableCars[(int)level.requiredCategory];
        } else {
            Debug.Log("BLOCKED");
            sprite = blockedCars[(int)level.requiredCategory];
        }

        // Upgrade1, Upgrade2 and Upgrade3 map to "I", "II" and "III"; any other upgrade leaves the
        // label empty.
        string upgradeNr = string.Empty;
        if (level.requiredUpgrade == CarUpgrades.Upgrade1) {
            upgradeNr = "I";
        }
        if (level.requiredUpgrade == CarUpgrades.Upgrade2) {
            upgradeNr = "II";
        }
        if (level.requiredUpgrade == CarUpgrades.Upgrade3) {
            upgradeNr = "III";
        }
        // Categories from Ambulance on always show " I", overriding the upgrade numeral set above.
        if ((int)level.requiredCategory >= (int)CarCategories.Ambulance) {
            upgradeNr = " I";
        }

        // Registered for DeselectButtons before Initialize sets the sprite, label and availability
        // flag.
        mapButtons.Add(go.GetComponent<MapButton>());
        go.GetComponent<MapButton>().Initialize(sprite, upgradeNr, available);
    }

    /// <summary>
    /// World z becomes map x with its sign flipped, and world x becomes map y; e.g. z = -1000 gives
    /// 1000 / 1.953125 = 512, and x = 500 gives about 500 / 1.726 ≈ 290.
    /// </summary>
    Vector2 ConvertPointFrom3DTo2D(Vector3 point) {
        float z = point.z;
        float x = point.x;

        return new Vector2(z / -scaleFactorX, x / scaleFactorY);
    }

    /// <summary>
    /// Considers only anchors with no children, so an anchor that already holds a marker is skipped
    /// and two levels never share one; distance uses each anchor's localPosition. Returns null when
    /// no free anchor exists.
    /// </summary>
    Transform GetClosestPoint(Vector2 mapPoint) {
        float minDist = float.PositiveInfinity;
        Transform closestPoint = null;

        for (int i = 0; i < levelsHolder.childCount; i++) {
            if (levelsHolder.GetChild(i).transform.childCount < 1) {
                float newDist = Vector2.Distance(levelsHolder.GetChild(i).transform.localPosition, mapPoint);
                if (minDist > newDist) {
                    minDist = newDist;
                    closestPoint = levelsHolder.GetChild(i).transform;
                }
            }
        }

        return closestPoint;
    }

    /// <summary>
    /// Dispatches on the clicked GameObject's name after base handling; the checks are separate
    /// ifs, so a renamed button changes which branch runs.
    /// </summary>
    public override void PerformClickActions(GameObject button) {
        base.PerformClickActions(button);

        if (button.name == "SpecialOfferButton") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            AssetsLoader.Load(PopupNames.SpecialOfferPopup.ToString(), this);
        }
        if (button.name == "Garage") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, LoadingDirection.TopToBottom, true);
        }

        if (button.name == "GaragePremium") {
            GameManager.Instance.AssetsLoader.Load(SceneNames.Garage_Premium.ToString(), GUIInterfaceNames.PremiumGarageInterface.ToString(), LoadingDirection.TopToBottom, true);
        }

        // The clicked LevelButton is a child of the marker, whose parent carries both the level
        // name and the MapButton.
        if (button.name == "LevelButton") {
            //TutorialFinished
            if(GameManager.Instance.TutorialManagerRef.IsTutorialActive(TutorialManager.TutorialTypes.Level0_MapInterface)) {
                TutorialManager.TriggerInterfaceTutorialDone();
                GameManager.Instance.TutorialManagerRef.ActivateTutorial(TutorialManager.TutorialTypes.Level0SecondClick_MapInterface);
            }
            if (GameManager.Instance.TutorialManagerRef.IsTutorialActive(TutorialManager.TutorialTypes.Level1_MapInterface)) {
                TutorialManager.TriggerInterfaceTutorialDone();
                GameManager.Instance.TutorialManagerRef.ActivateTutorial(TutorialManager.TutorialTypes.Level1SecondClick_MapInterface);
            }


            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            Debug.Log(button.transform.parent.name);
            // All highlights are cleared before the clicked marker is highlighted, keeping a
            // single selection.
            DeselectButtons();
            button.transform.parent.GetComponent<MapButton>().ChangeSelectonStatus(true);
            ShowPopup(button.transform.parent.name, button.transform.parent.GetComponent<MapButton>().available);
        }

        if (button.name == "PlayButton") {
            if (GameManager.Instance.TutorialManagerRef.IsTutorialActive(TutorialManager.TutorialTypes.Level0SecondClick_MapInterface)) {
                TutorialManager.TriggerInterfaceTutorialDone();
            }

            if (GameManager.Instance.TutorialManagerRef.IsTutorialActive(TutorialManager.TutorialTypes.Level1SecondClick_MapInterface)) {
                TutorialManager.TriggerInterfaceTutorialDone();
            }

            // Playing needs at least EnergyPerLevel fuel; otherwise the fuel popup opens.
            if (GameStatus.Energy >= GameStatus.EnergyPerLevel) {
                Debug.Log("PLAY BUTTON");
                Play(selectedLevelName, selectedLevelIsAvailable, button);
            } else {
                AssetsLoader.Load(PopupNames.FuelPopup.ToString(), this);
            }
        }
        if (button.name == "PlayVideoRewardButton") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            if (GameStatus.Energy >= GameStatus.EnergyPerLevel) {
                // The button is kept so VideoRewardWasSeen can hand it to Play once the ad
                // finishes.
                playButton = button;

                ShowVideoReward();
            } else {
                AssetsLoader.Load(PopupNames.FuelPopup.ToString(), this);
            }
        }

        if (button.name == "ShopCoinsButton") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            AssetsLoader.Load(PopupNames.ShopCoinsPopup.ToString(), this);
        }

        if (button.name == "ShopCreditsButton") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            AssetsLoader.Load(PopupNames.ShopHardCurrencyPopup.ToString(), this);
        }

        if (button.name == "SettingsButton") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            AssetsLoader.Load(PopupNames.SelectControlsPopup.ToString(), this);
        }

        // Closing hides both popups and drops the marker highlight.
        if (button.name == "ClosePopupButton") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            availablePopup.popup.SetActive(false);
            unavailablePopup.popup.SetActive(false);
            DeselectButtons();
        }

        if (button.name == "DailyRewardButton") {
            TutorialManager.TriggerInterfaceTutorialDone();
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            AssetsLoader.Load(PopupNames.DailyRewardsPopup.ToString(), this);
        }

        if (button.name == "ShopFuelButton") {
            SoundLoader.AddFxSound(SoundNames.ButtonOk);
            AssetsLoader.Load(PopupNames.FuelPopup.ToString(), this);
        }

        // Reached through the Play button after ShowPopup renames it for locked premium
        // categories.
        if (button.name == "PremiumGarage") {
            GameManager.Instance.AssetsLoader.Load(SceneNames.Garage_Premium.ToString(), GUIInterfaceNames.PremiumGarageInterface.ToString(), LoadingDirection.TopToBottom, true);
        }

        // Logs an analytics event and opens the developer's store page.
        if (button.name == "MoreGames") {
            GameManager.Instance.Analytics.NewDesignEvent("MoreGames:Map");
            Application.OpenURL("https://store.example/apps/dev?id=developer");
        }
    }

    /// <summary>
    /// Record whether music or effects were switched off for the ad, so only those are switched
    /// back on afterwards.
    /// </summary>
    bool changeMusic;
    bool changeFx;
    /// <summary>
    /// Does nothing when no video is ready; ShowPopup already shows the unavailable button sprite
    /// in that case.
    /// </summary>
    void ShowVideoReward() {
        if (Advertisements.Instance.IsRewardVideoAvailable()) {
            availablePopup.popup.SetActive(false);
            Advertisements.Instance.ShowRewardedVideo(VideoRewardWasSeen);

            if (GameManager.Instance.SoundLoader.GetMusicStatus()) {
                GameManager.Instance.SoundLoader.ChangeMusicState();
                changeMusic = true;
            }

            if (GameManager.Instance.SoundLoader.GetFxStatus()) {
                GameManager.Instance.SoundLoader.ChangeFxState();
                changeFx = true;
            }
        }
    }

    /// <summary>
    /// Sound is restored first; a completed video sets the less-damage reward and starts the
    /// selected level, while a skipped one reopens the available popup.
    /// </summary>
    void VideoRewardWasSeen(bool complete) {
        if (changeFx) {
            GameManager.Instance.SoundLoader.ChangeFxState();
            changeFx = false;
        }

        if (changeMusic) {
            GameManager.Instance.SoundLoader.ChangeMusicState();
            changeMusic = false;
        }

        if (complete) {
            GameManager.Instance.VideoRewardManager.SetVideoRewardForLessDamageWasSeen(true);
            Play(selectedLevelName, selectedLevelIsAvailable, playButton);
        } else {
            availablePopup.popup.SetActive(true);
        }
    }

    /// <summary>
    /// Selection set by ShowPopup and read by the Play button and by VideoRewardWasSeen.
    /// </summary>
    bool selectedLevelIsAvailable;
    string selectedLevelName;
    void ShowPopup(string name, bool available) {
        selectedLevelIsAvailable = available;
        selectedLevelName = name;

        Conditions level = mapLevels.FirstOrDefault(conditions => conditions.levelName == name);
        // Car properties are indexed by the upgrade's integer value minus one, e.g. an upgrade
        // with value 2 reads index 1.
        GarageCarProperties[] garageCarProperties = GameStatus.GetCategoryProperties((int)level.requiredCategory);

        if (level != null) {
            Debug.Log(level.requiredCategory + " " + level.reward);
            if (available) {
                availablePopup.popup.SetActive(true);

                if (!Advertisements.Instance.IsRewardVideoAvailable()) {
                    videoRewardObject.sprite = unavailableButton;
                } else {
                    videoRewardObject.sprite = availableButton;
                }

                availablePopup.rewardText.text = level.reward.ToString();
                availablePopup.vehicleTypeText.text = garageCarProperties[(int)level.requiredUpgrade - 1].name;
                unavailablePopup.popup.SetActive(false);
                carCategory = 0;
                carTier = 0;
                GameManager.Instance.TutorialManagerRef.ShowInterfaceTutorial(gameObject.name);
            } else {
                unavailablePopup.infoText.text = "You need to purchase " + garageCarProperties[(int)level.requiredUpgrade - 1].name + " to play this mission";
                unavailablePopup.rewardText.text = level.reward.ToString();
                unavailablePopup.vehicleTypeText.text = garageCarProperties[(int)level.requiredUpgrade - 1].name;
                unavailablePopup.popup.SetActive(true);
                availablePopup.popup.SetActive(false);
                carCategory = (int)level.requiredCategory;
                carTier = (int)level.requiredUpgrade - 1;
                GameManager.Instance.TutorialManagerRef.ShowInterfaceTutorial(gameObject.name);
            }

            // Renaming the play button sends the next click down a different branch of
            // PerformClickActions: for these categories a locked level opens the premium garage
            // instead of starting.
            if (!available && (level.requiredCategory == CarCategories.Ambulance
                || level.requiredCategory == CarCategories.BaggageTug
                || level.requiredCategory == CarCategories.StairsTruck
                || level.requiredCategory == CarCategories.FireTruck)) {

                // Renaming the button changes which branch of PerformClickActions handles the next
                // click: a level of these categories that is not available sends the player to the
                // premium garage to buy its vehicle instead of starting the level.
                playButtonGO.name = "PremiumGarage";
            } else {
                playButtonGO.name = "PlayButton";
            }
        }
    }

    /// <summary>
    /// The level number is the part after the first underscore of the name, e.g. "Level_7" gives 7;
    /// a non-numeric part leaves 0. From level 3 the scene loads after a possible interstitial;
    /// earlier levels load directly after one second.
    /// </summary>
    internal void Play(string targetLevel, bool available, GameObject button) {
        Debug.Log(targetLevel);
        if (available) {
            SoundLoader.StopFxSounds();
            soundActive = false;
            int result = 0;
            int.TryParse(targetLevel.Split('_')[1], out result);
            Debug.Log(result);
            GameManager.Instance.GameStatus.CurrentLevel = result;
            if (GameManager.Instance.GameStatus.LevelNumber >= 3) {

                // Lets PopupWasClosed start the scene when any popup closes on this path.
                loadSceneLater = true;
                // show fuel float txt
                GameObject floatInst = Instantiate(Resources.Load<GameObject>("Objects/FuelFloat"));
                // The fuel float label is attached beside the pressed button.
                floatInst.transform.SetParent(button.transform.parent, false);

                Invoke("LoadInterstitial", 1f);
            } else {
                GameObject floatInst = Instantiate(Resources.Load<GameObject>("Objects/FuelFloat"));
                floatInst.transform.SetParent(button.transform.parent, false);

                Invoke("ReallyPlay", 1f);
            }

            GameManager.Instance.SoundLoader.AddFxSound(SoundNames.ButtonPlay);
        } else {
            GameManager.Instance.SoundLoader.AddFxSound(SoundNames.ButtonLocked);
            // A locked selection plays the locked sound and opens the garage.
            GameManager.Instance.AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, LoadingDirection.TopToBottom, true);
        }
    }

    /// <summary>
    /// The interstitial is skipped when a rewarded video was seen this visit; otherwise it is shown
    /// and its countdown restarted, and the scene loads right after.
    /// </summary>
    void LoadInterstitial() {
        if (!GameManager.Instance.VideoRewardManager.GetVideoRewardForLessDamageWasSeen()) {
            Advertisements.Instance.ShowInterstitial();
            GameManager.Instance.CountdownManager.RestartCounterForInterstitial();
        }
        ReallyPlay();
    }

    void ReallyPlay() {
        GameManager.Instance.AssetsLoader.Load(SceneNames.InGame.ToString(), GUIInterfaceNames.InGameInterface.ToString(), LoadingDirection.TopToBottom, true);
    }

    bool loadSceneLater;
    /// <summary>
    /// After Play has set loadSceneLater, closing any popup also loads the in-game scene.
    /// </summary>
    public override void PopupWasClosed(string name) {
        base.PopupWasClosed(name);
        if (loadSceneLater) {
            GameManager.Instance.AssetsLoader.Load(SceneNames.InGame.ToString(), GUIInterfaceNames.InGameInterface.ToString(), LoadingDirection.TopToBottom, true);
        }
    }

    GameObject playButton;
    /// <summary>
    /// Clears the highlight on every created marker.
    /// </summary>
    void DeselectButtons() {
        for (int i = 0; i < mapButtons.Count; i++) {
            mapButtons[i].ChangeSelectonStatus(false);
        }
    }

    /// <summary>
    /// The static events are unsubscribed so they no longer call into this destroyed instance;
    /// status is saved and the repeating label update cancelled.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();
        SpecialOfferManager.onClockUpdatedTimeSpam -= UpdateSpecialOfferTime;
        SpecialOfferManager.onSpecialOfferExpire -= SpecialOfferExpire;
        GameStatus.SaveGameStatus();

        CancelInvoke();
    }
}
