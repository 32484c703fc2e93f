/*
 * Keeps the player's saved progress in one SavedProperties object and exposes it through
 * properties whose setters store the value and mark a save as pending. LoadGameStatus has to
 * complete before any of those properties are read, because userSavedProperties stays null until
 * its load callback assigns either the loaded data or fresh defaults. SaveGameStatus writes only
 * while a save is pending, and the pending flag clears only when the save callback reports
 * success. Static events announce input changes, coin setters raise GarageInterface's money
 * update, and a fixed per-category table supplies garage car data.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

public class GameStatusTracker
{
    private LevelProperties levelProperties;
    /// <summary>
    /// Holds the callback of the most recent GetLevelProperties call; the LevelProperties overload
    /// of LoadComplete invokes whatever is stored here when a load finishes, so a second request
    /// made before the first completes replaces the callback the first one will use.
    /// </summary>
    private UnityAction<LevelProperties> CompleteMethod;
    /// <summary>
    /// Static, and joined to Application.persistentDataPath with a slash by both LoadGameStatus and
    /// SaveGameStatus, so the two address the same file; changing it between a load and a save
    /// moves where the next save goes.
    /// </summary>
    public static string fileName = "Values";

    /// <summary>
    /// The single saved-state object behind every property below; it is null until the
    /// SavedProperties overload of LoadComplete runs, so reading any of them earlier throws
    /// NullReferenceException.
    /// </summary>
    private SavedProperties userSavedProperties;


    /// <summary>
    /// Ignores all state and always returns the enum member's name, "MapInterface", as a string.
    /// </summary>
    internal string GetRequiredInterface()
    {
        return GUIInterfaceNames.MapInterface.ToString();
    }

    /// <summary>
    /// Likewise fixed: always the member name of SceneNames.Garage, "Garage".
    /// </summary>
    internal string GetRequiredScene()
    {
         return SceneNames.Garage.ToString();
    }




    /// <summary>
    /// An int array of length one starts as { 0 }, so while nothing reassigns it
    /// CurrentLevelHasText can only be true for level 0.
    /// </summary>
    private int[] levelsWithText = new int[1];

    public delegate void ValueChanged();
    public static event ValueChanged onValueChanged;
    private static void TriggerValueChangedEvent()
    {
        if (onValueChanged != null)
        {
            onValueChanged();
        }
    }

    public delegate void InputChanged(bool instant);
    public static event InputChanged onInputChanged;
    /// <summary>
    /// Called only from SetInput, after the new selection is stored, and always passes false for
    /// instant; the null check skips the call when no handler is subscribed.
    /// </summary>
    private static void TriggerInputChangedEvent()
    {
        if (onInputChanged != null)
        {
            onInputChanged(false);
        }
    }

    public delegate void InputChangeDone();
    public static event InputChangeDone onInputChangeDone;
    /// <summary>
    /// Public, unlike the other triggers, so code outside the tracker can announce that an input
    /// change has finished; with no subscribers it does nothing.
    /// </summary>
    public static void TriggerInputChangeDoneEvent()
    {
        if (onInputChangeDone != null)
        {
            onInputChangeDone();
        }
    }



    /// <summary>
    /// Each setter in this class follows one pattern: write into userSavedProperties, then set
    /// saveRequested; nothing reaches disk until SaveGameStatus is called.
    /// </summary>
    public int LevelNumber {
        get { return userSavedProperties.levelNumber; }
        set {
            userSavedProperties.levelNumber = value;
            saveRequested = true;
        }
    }

    /// <summary>
    /// True exactly when playedLevels is empty, so only AddPlayedLevel, or adding through the list
    /// GetPlayedLevels returns, turns it false.
    /// </summary>
    public bool IsFirstRun
    {
        get
        {
            if ( userSavedProperties.playedLevels.Count == 0 )
                return true;
            
            return false;
        }
    }


    /// <summary>
    /// Also picks the file GetLevelProperties loads: a value of 3 yields the path
    /// "LevelFiles/Level_3".
    /// </summary>
    public int CurrentLevel {
        get { return userSavedProperties.currentLevel; }
        set {userSavedProperties.currentLevel = value;
            saveRequested = true;
        }
    }

    public bool MusicStatus {
        get { return userSavedProperties.musicStatus; }
        set { userSavedProperties.musicStatus = value;
            saveRequested = true;
        }
    }

    public bool FxStatus {
        get { return userSavedProperties.fxStatus; }
        set { userSavedProperties.fxStatus = value;
            saveRequested = true;
        }
    }

    public bool RateSeen {
        get { return userSavedProperties.rateSeen; }
        set { userSavedProperties.rateSeen = value;
            saveRequested = true;
        }
    }

    public bool GarageSeen {
        get { return userSavedProperties.garageSeen; }
        set { userSavedProperties.garageSeen = value;
            saveRequested = true;
        }
    }

    public bool SpecialOfferSeen {
        get { return userSavedProperties.specialOfferSeen; }
        set { userSavedProperties.specialOfferSeen = value;
            saveRequested = true;
        }
    }    

    public bool SpecialOfferExpire {
        get { return userSavedProperties.specialOfferExpire; }
        set { userSavedProperties.specialOfferExpire = value;
            saveRequested = true;
        }
    }

    /// <summary>
    /// The amount is stored before GarageInterface's money event fires, so handlers that read
    /// TotalCoins during the event already see the new total.
    /// </summary>
    public int TotalCoins
    {
        get { return userSavedProperties.totalCoins; }
        set { userSavedProperties.totalCoins = value;
            GarageInterface.TriggerUpdateMoneyEvent();
            saveRequested = true;
        }
    }

    /// <summary>
    /// Same order as TotalCoins: store, raise the shared money update, then mark the save.
    /// </summary>
    public int TotalHardCurrency
    {
        get { return userSavedProperties.totalHardCurrency; }
        set { userSavedProperties.totalHardCurrency = value;
            GarageInterface.TriggerUpdateMoneyEvent();
            saveRequested = true;
        }
    }    

    /// <summary>
    /// Outside code can only set it; CurrentLevelHasText is its one reader, and it isn't part of
    /// the saved data, so it starts false for every new tracker.
    /// </summary>
    public bool currentLevelTextShown { private get; set; }
    /// <summary>
    /// Clears only the in-memory shown flag so the current level's text can be offered again; saved
    /// data is untouched and no save is requested.
    /// </summary>
    public void ResetValues()
    {
        currentLevelTextShown = false;
    }

    /// <summary>
    /// Worked case with the default array: CurrentLevel 0 with the flag false gives true; once
    /// currentLevelTextShown is set true it gives false until ResetValues; any CurrentLevel other
    /// than 0 gives false.
    /// </summary>
    public bool CurrentLevelHasText
    {
        get
        {
            if (!currentLevelTextShown && levelsWithText.Contains(CurrentLevel))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// On a fresh save this is WheelLeft, the default set by the SavedProperties constructor.
    /// </summary>
    internal InputOptions GetSelectedInput()
    {
        return userSavedProperties.selectedInput;

    }

    /// <summary>
    /// Order matters: the choice is stored before onInputChanged fires, so handlers that call
    /// GetSelectedInput see the new option.
    /// </summary>
    internal void SetInput( InputOptions _selectedInput )
    {
        userSavedProperties.selectedInput = _selectedInput;
        TriggerInputChangedEvent();
        saveRequested = true;
    }

    /// <summary>
    /// Returns the stored array itself, not a copy, so changes to its elements alter saved state
    /// without setting saveRequested.
    /// </summary>
    public DeliveryTimeForCars[] GetDeliveryTimeForCars()
    {
        return userSavedProperties.deliveryTimeForCars;
    }

    /// <summary>
    /// Stamps every entry whose category and tier both match as delivering, with the current local
    /// time. A pair with no entry, such as Ambulance, changes nothing, yet a save is still
    /// requested.
    /// </summary>
    public void SaveTimeForDelivery( CarCategories cat, CarUpgrades tier )
    {
        for (int i = 0; i < userSavedProperties.deliveryTimeForCars.Length; i++)
        {
            if(userSavedProperties.deliveryTimeForCars[i].category == cat && userSavedProperties.deliveryTimeForCars[i].tier == tier )
            {
                // ToBinary packs the DateTime into a long, kept here as its decimal string;
                // DateTime.FromBinary of long.Parse(time) gives the moment back.
                userSavedProperties.deliveryTimeForCars[i].time = System.DateTime.Now.ToBinary().ToString();
                userSavedProperties.deliveryTimeForCars[i].delivering = true;
            }
        }
        saveRequested = true;
    }

    /// <summary>
    /// Clears delivering on matching entries but keeps their time stamp; as in SaveTimeForDelivery,
    /// an unmatched pair still requests a save.
    /// </summary>
    public void CarWasDelivered( CarCategories cat, CarUpgrades tier )
    {
        for (int i = 0; i < userSavedProperties.deliveryTimeForCars.Length; i++)
        {
            if (userSavedProperties.deliveryTimeForCars[i].category == cat && userSavedProperties.deliveryTimeForCars[i].tier == tier)
            {
                userSavedProperties.deliveryTimeForCars[i].delivering = false;
            }
        }
        saveRequested = true;
    }

    /// <summary>
    /// Scans the same array and returns the first entry matching both category and tier, as a live
    /// reference, or null when none matches, e.g. FireTruck at any tier.
    /// </summary>
    public DeliveryTimeForCars GetGetDeliveryTimeForSelectedCar( CarCategories cat, CarUpgrades tier )
    {
        DeliveryTimeForCars[] cars = GetDeliveryTimeForCars();
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i].category == cat && cars[i].tier == tier)
                return cars[i];
        }
        return null;
    }

    /// <summary>
    /// Reads the owned tier for a category. An index past the end of availableCarType throws, and
    /// the bare catch then appends one NotAvailable entry, saves immediately and returns
    /// NotAvailable.
    /// </summary>
    public CarUpgrades GetAvailableCar(CarCategories category)
    {
        CarUpgrades result = CarUpgrades.NotAvailable;
        try
        {
            result = userSavedProperties.availableCarType[(int)category];
        }
        catch
        {
            // Only one entry is added per miss: with the default four-entry list, FireTruck (7)
            // fails four times, growing the list to eight, and the fifth call reads index 7.
            userSavedProperties.availableCarType.Add(CarUpgrades.NotAvailable);
            saveRequested = true;
            SaveGameStatus();
        }
        return result;
    }

    /// <summary>
    /// Same grow-on-miss pattern as GetAvailableCar, over availableCategories with false appended;
    /// a category past the list's end reads as unavailable.
    /// </summary>
    public bool IsCategoryAvailable(CarCategories category)
    {
        bool result = false;
        try
        {
            result = userSavedProperties.availableCategories[(int)category];
        }
        catch
        {
            userSavedProperties.availableCategories.Add(false);
            saveRequested = true;
            SaveGameStatus();
        }
        return result;
    }

    /// <summary>
    /// Has no fallback for a short list; the return value is always true.
    /// </summary>
    public bool UpdateAvailableCategories(CarCategories category)
    {
        // The flag is set before the indexing, so a call that throws still leaves a save pending.
        saveRequested = true;
        return userSavedProperties.availableCategories[(int)category] = true;
    }

    /// <summary>
    /// Indexes availableCarType directly, so a category past the list's end throws here; calling
    /// GetAvailableCar for it enough times first grows the list.
    /// </summary>
    public void UpdateAvailableCars(CarCategories category, CarUpgrades upgrade)
    {
        Debug.Log("UPGRADEZ ASTA" + upgrade);
        userSavedProperties.availableCarType[(int)category] = upgrade;
        saveRequested = true;
    }

    /// <summary>
    /// Returns the tier after the owned one, or NotAvailable when nothing higher exists; it reads
    /// the list without the grow-on-miss fallback.
    /// </summary>
    public CarUpgrades GetFirstLockedCar(CarCategories category)
    {
        int index = (int)(userSavedProperties.availableCarType[(int)category]);
        // E.g. owned NotAvailable (0) gives Upgrade1 (1), owned Upgrade2 (2) gives Upgrade3 (3),
        // and owned Upgrade3 (3) fails the test and gives NotAvailable.
        if (index < (int)CarUpgrades.Upgrade3)
        {
            index = index + 1;
            return (CarUpgrades)index;
        }

        return CarUpgrades.NotAvailable;
    }

    /// <summary>
    /// Returns the live list, so additions made through it affect IsFirstRun and later saves.
    /// </summary>
    public List<string> GetPlayedLevels()
    {
        return userSavedProperties.playedLevels;
    }

    /// <summary>
    /// Appends without any duplicate check and without setting saveRequested; the name is written
    /// only by the next save that some other change requests.
    /// </summary>
    public void AddPlayedLevel( string levelName )
    {
        userSavedProperties.playedLevels.Add(levelName);
    }


    /// <summary>
    /// Counts the members of CarCategories, eight as declared; it reads no saved data, so it
    /// doesn't reflect how long the saved lists are.
    /// </summary>
    public int TotalCategories
    {
        get
        {
            return System.Enum.GetValues(typeof(CarCategories)).Length;
        }
    }

    /// <summary>
    /// Jagged table indexed first by (int)CarCategories, in the enum's order, then by position
    /// within the category, 0 being the "I" entry. The first four categories have three entries,
    /// the last four one each. Constructor arguments are value, name, tier label, delivery time,
    /// deliver-now price and property rows; e.g. GetCategoryProperties(2)[1] is "Taxi Cab" with
    /// value 131000.
    /// </summary>
    private GarageCarProperties[][] garageCarProperties =
    {
        new GarageCarProperties[]
        {
            new GarageCarProperties(   0, "Airport Shuttle", "I", 0, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Persons", 10, CarPropertyIcon.Persons),
                    new CarProperty("Price", 10000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

             new GarageCarProperties(48000, "Passenger Bus", "II", 1, 30 ,
                new CarProperty[]
                {
                    new CarProperty("Persons", 20, CarPropertyIcon.Persons),
                    new CarProperty("Price", 48000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

            new GarageCarProperties(252000, "Airport Bus", "III", 12, 100 ,
                new CarProperty[]
                {
                    new CarProperty("Persons", 30, CarPropertyIcon.Persons),
                    new CarProperty("Price", 252000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        },


        new GarageCarProperties[]
        {
            new GarageCarProperties(1000, "Small Tug", "I", 0, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 10, CarPropertyIcon.Tons),
                    new CarProperty("Price", 1000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

             new GarageCarProperties(155000, "Aircraft Tug", "II", 1, 30 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 20, CarPropertyIcon.Tons),
                    new CarProperty("Price", 155000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

            new GarageCarProperties(306000, "Jumbo Jet Tug", "III", 12, 100 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 30, CarPropertyIcon.Tons),
                    new CarProperty("Price", 306000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        },
        new GarageCarProperties[]
        {
            new GarageCarProperties( 14000, "2 Seat Taxi", "I", 0, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Persons", 1, CarPropertyIcon.Persons),
                    new CarProperty("Price", 14000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

             new GarageCarProperties(131000, "Taxi Cab", "II", 1, 30 ,
                new CarProperty[]
                {
                    new CarProperty("Persons", 2, CarPropertyIcon.Persons),
                    new CarProperty("Price", 131000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

            new GarageCarProperties(229000, "VIP Limo", "III", 12, 100 ,
                new CarProperty[]
                {
                    new CarProperty("Persons", 3, CarPropertyIcon.Persons),
                    new CarProperty("Price", 229000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        },
        new GarageCarProperties[]
        {
            new GarageCarProperties(123000, "Small Truck", "I", 0, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 10, CarPropertyIcon.Tons),
                    new CarProperty("Price", 123000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

             new GarageCarProperties(207000, "Cargo Truck", "II", 1, 30 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 20, CarPropertyIcon.Tons),
                    new CarProperty("Price", 207000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                }),

            new GarageCarProperties(760000, "Heavy Duty Truck", "III", 12, 100 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 30, CarPropertyIcon.Tons),
                    new CarProperty("Price", 760000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        },
        new GarageCarProperties[]
        {
            new GarageCarProperties(250, "Ambulance", "I", 4, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 10, CarPropertyIcon.Tons),
                    new CarProperty("Price", 123000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        },
        new GarageCarProperties[]
        {
            new GarageCarProperties(300, "Baggage Tug", "I", 5, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 10, CarPropertyIcon.Tons),
                    new CarProperty("Price", 123000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        },
        new GarageCarProperties[]
        {
            new GarageCarProperties(800, "Stairs Truck", "I", 6, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 10, CarPropertyIcon.Tons),
                    new CarProperty("Price", 123000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        },
        new GarageCarProperties[]
        {
            new GarageCarProperties(1000, "Fire Truck", "I", 7, 0 ,
                new CarProperty[]
                {
                    new CarProperty("Capacity", 10, CarPropertyIcon.Tons),
                    new CarProperty("Price", 123000, CarPropertyIcon.Coins),
                    new CarProperty("License", 12145, CarPropertyIcon.Coins)
                })
        }
    };



    /// <summary>
    /// Plain instance fields with fixed starting values; they aren't part of SavedProperties, so
    /// changes last only for this tracker object.
    /// </summary>
    public int unlimitedEnergyPrice = 100;
    public int fullRefillPrice = 50;
    public int creditsReward = 5;
    public int specialOfferDurationHours = 2;

	/// <summary>
	/// Returns the shared inner array, not a copy; a category outside 0 to 7 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public GarageCarProperties[] GetCategoryProperties( int category )
    {
        return garageCarProperties[category];
    }


    /// <summary>
    /// The callback is stored before the load starts so it is already in place if the load
    /// completes synchronously.
    /// </summary>
    public void GetLevelProperties(UnityAction<LevelProperties> completeMethod)
    {
        CompleteMethod = completeMethod;
        // LoadComplete is passed as a method group; with T fixed to LevelProperties, overload
        // resolution picks the LevelProperties version.
        SaveManager.Instance.Load<LevelProperties>("LevelFiles/Level_" + CurrentLevel, LoadComplete, false, true);
    }

    /// <summary>
    /// Calls CompleteMethod in both branches, so the caller always gets a result: the loaded data,
    /// or after logging the message a default-constructed LevelProperties.
    /// </summary>
    private void LoadComplete(LevelProperties data, SaveResult result, string message)
    {
        if (result == SaveResult.Success)
        {
            CompleteMethod(data);
        }
        else
        {
            Debug.LogError(message);
            CompleteMethod(new LevelProperties());
        }
    }

    /// <summary>
    /// Must complete before any property is used. Path and encrypted flag come from the same
    /// statics SaveGameStatus uses, so load and save agree on both.
    /// </summary>
    public void LoadGameStatus()
    {
        SaveManager.Instance.Load<SavedProperties>(Application.persistentDataPath + "/" + fileName, LoadComplete, encrypted, false );
    }

    /// <summary>
    /// Any failed result replaces the state with a fresh SavedProperties and its defaults, without
    /// logging or requesting a save, so those defaults reach disk only after some change sets
    /// saveRequested.
    /// </summary>
    private void LoadComplete( SavedProperties data, SaveResult result, string message)
    {
        if( result == SaveResult.Success )
        {
            userSavedProperties = data;
        }
        else
        {
            userSavedProperties = new SavedProperties();
        }
    }

    /// <summary>
    /// Writes only while saveRequested is set, so calling it when no value changed does no write.
    /// </summary>
    public void SaveGameStatus()
    {
        if (saveRequested)
        {
            SaveManager.Instance.Save<SavedProperties>(userSavedProperties, Application.persistentDataPath + "/" + fileName, SaveComplete, encrypted);
        }
    }

    /// <summary>
    /// Clearing the flag only on success keeps a failed save pending, so the next SaveGameStatus
    /// call tries again.
    /// </summary>
    private void SaveComplete( SaveResult result, string message)
    {
        if( result == SaveResult.Success)
        {
            saveRequested = false;
        }
        else
        {
            Debug.LogError(message);
        }
    }

    /// <summary>
    /// Starts false, so a new tracker writes nothing until a setter or a grow-on-miss path sets it.
    /// </summary>
    private bool saveRequested = false;
    /// <summary>
    /// Static and read at every load and save, so changing it affects the next call of every
    /// tracker.
    /// </summary>
    public static bool encrypted = false;


    /// <summary>
    /// A fresh save starts with 10, the same number EnergySlots reports.
    /// </summary>
    public int Energy {
        get {
            return userSavedProperties.energy;
        }
        set {
            userSavedProperties.energy = value;
            saveRequested = true;
        }
    }

    /// <summary>
    /// Fixed at 10 and not saved.
    /// </summary>
    public int EnergySlots {
        get { return 10; }
    }

    public bool UnlimitedRefill
    {
        get { return userSavedProperties.unlimitedRefill; }
        set { userSavedProperties.unlimitedRefill = value;
            saveRequested = true;
        }
    }

    /// <summary>
    /// The cost of a level: 0 while UnlimitedRefill is set, otherwise 1.
    /// </summary>
    public int EnergyPerLevel
    {
        get { return UnlimitedRefill ? 0 : 1; }
    }

    public int ConsecutiveDays
    {
        get{ return userSavedProperties.consecutiveDays; }
        set { userSavedProperties.consecutiveDays = value;
            saveRequested = true;
        }
    }



    /// <summary>
    /// Setting a value above 14 restarts the cycle: both currentDay and consecutiveDays become 0.
    /// E.g. 15 stores 0 and clears consecutiveDays, while 14 is kept.
    /// </summary>
    public int CurrentDay
    {
        get { return userSavedProperties.currentDay; }
        set { userSavedProperties.currentDay = value;
            if (userSavedProperties.currentDay > 14)
            {
                userSavedProperties.consecutiveDays = 0;
                userSavedProperties.currentDay = 0;
            }
            saveRequested = true;
        }
    }

}

/// <summary>
/// Serializable record of all saved state; its constructor supplies the values a new player starts
/// with, which are also used when loading fails.
/// </summary>
[System.Serializable]
public class SavedProperties
{
    public int currentLevel;
    public List<CarUpgrades> availableCarType;
    public List<bool> availableCategories;
    public List<string> playedLevels;
    public bool musicStatus;
    public bool fxStatus;
    public InputOptions selectedInput;
    public int totalCoins;
    public int totalHardCurrency;
    public int levelNumber;
    public DeliveryTimeForCars[] deliveryTimeForCars;

    public int energy;
    public bool unlimitedRefill;
    public int consecutiveDays;
    public int currentDay;
    public bool rateSeen;

    public bool specialOfferSeen;
    public bool specialOfferExpire;

    public bool garageSeen;
    /// <summary>
    /// Seeds four entries in each list, covering categories 0 to 3: AirportBus owns Upgrade1 and is
    /// available, the other three have NotAvailable and false. Categories 4 to 7 get entries only
    /// as GetAvailableCar and IsCategoryAvailable grow the lists.
    /// </summary>
    public SavedProperties()
    {
        List<CarUpgrades> initialSelection = new List<CarUpgrades>();
        initialSelection.Add(CarUpgrades.Upgrade1);
        initialSelection.Add(CarUpgrades.NotAvailable);
        initialSelection.Add(CarUpgrades.NotAvailable);
        initialSelection.Add(CarUpgrades.NotAvailable);
        availableCarType = initialSelection;

        List<bool> initialCategories = new List<bool>();
        initialCategories.Add(true);
        initialCategories.Add(false);
        initialCategories.Add(false);
        initialCategories.Add(false);
        availableCategories = initialCategories;
        playedLevels = new List<string>();
        // fxStatus starts true while musicStatus keeps its default of false.
        fxStatus = true;
        selectedInput = InputOptions.WheelLeft;

        // Twelve entries, tiers 1 to 3 for each of the first four categories; the other four
        // categories have none, so delivery lookups for them find nothing.
        deliveryTimeForCars = new DeliveryTimeForCars[]
        {
            new DeliveryTimeForCars(CarCategories.AirplaneTug, CarUpgrades.Upgrade1, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.AirplaneTug, CarUpgrades.Upgrade2, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.AirplaneTug, CarUpgrades.Upgrade3, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.AirportBus, CarUpgrades.Upgrade1, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.AirportBus, CarUpgrades.Upgrade2, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.AirportBus, CarUpgrades.Upgrade3, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.Taxi, CarUpgrades.Upgrade1, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.Taxi, CarUpgrades.Upgrade2, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.Taxi, CarUpgrades.Upgrade3, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.Truck, CarUpgrades.Upgrade1, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.Truck, CarUpgrades.Upgrade2, false, string.Empty),
            new DeliveryTimeForCars(CarCategories.Truck, CarUpgrades.Upgrade3, false, string.Empty)
        };

        // energy starts at 10 and levelNumber at 1, while currentLevel and both currencies stay 0.
        energy = 10;
        levelNumber = 1;
    }
}



/// <summary>
/// One delivery timer per category and tier pair; time holds a DateTime.ToBinary value as text,
/// empty until SaveTimeForDelivery stamps it.
/// </summary>
[System.Serializable]
public class DeliveryTimeForCars
{
    public CarCategories category;
    public CarUpgrades tier;
    public bool delivering;
    public string time = string.Empty;
    public DeliveryTimeForCars( CarCategories _category, CarUpgrades _tier, bool _delivering, string _time)
    {
        category = _category;
        tier = _tier;
        delivering = _delivering;
        time = _time;
    }
}
