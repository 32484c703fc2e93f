/*
 * Keeps one persistent game object that owns the game's manager components and drives startup.
 * Each manager is created the first time its property is read. Awake adjusts the screen
 * resolution. Start loads the saved status, initializes purchasing, ads and the other managers in
 * a fixed order, and then either loads the requested scene, interface or popup or signals an
 * interface that is already loaded. When the app loses focus it schedules Android notifications
 * from the energy, daily reward and delivery timers, and it cancels them all when focus returns.
 */
using UnityEngine;
using UnityEngine.UI;
using Area730.Notifications;

public class GameManager : Singleton<GameManager> {
	
	#region VARIABLE_SETUP
	[HideInInspector]
	public bool clearSave = false;
	[HideInInspector]
	public bool showTitleScreen;
	[HideInInspector]
	public LoadingType typeToLoad;
	/// <summary>
	/// whatToLoad is the resource name passed to AssetsLoader.Load when the title screen is shown
	/// and runGameFromStart is false; typeToLoad picks which Load overload receives it.
	/// </summary>
	public string whatToLoad;
	
	[HideInInspector]
	public SceneNames sceneNames;
	[HideInInspector]
	public GUIInterfaceNames interfaceNames;
	[HideInInspector]
	public PopupNames popupNames;
	/// <summary>
	/// When this and showTitleScreen are both true, startup loads the interstitial popup instead of
	/// whatToLoad.
	/// </summary>
	[HideInInspector]
	public bool runGameFromStart;
	#endregion
	
	#region MANAGERS_VARIABLES
	/// <summary>
	/// Backing fields for the lazily created properties below; each stays null until its property
	/// is first read.
	/// </summary>
	GameStatusTracker gameStatus;
	AssetsLoaderManager assetsLoader;
	SoundLoaderManager soundLoader;
	AllSounds allSounds;
	Purchaser purchaser;
	CountdownManager countdownManager;
	AnalyticsManager analyticsManager;
	FbFunctions fbFunctions;
	TutorialManager tutorialManager;
	VideoRewardManager videoRewardManager;
	TimeDeliveryManager timeDeliveryManager;
	EnergyManager energyManager;
	DailyRewardManager dailyRewardManager;
	SpecialOfferManager specialOfferManager;
	#endregion
	
	#region AVAILABLE_REFERENCES
	/// <summary>
	/// GameStatusTracker is a plain object, not a component, so it is built with new rather than
	/// added to the game object.
	/// </summary>
	public GameStatusTracker GameStatus {
		get {
			if(gameStatus == null) {
				 gameStatus =  new GameStatusTracker();
			}
			return gameStatus;
		}
	}
	
	/// <summary>
	/// The component properties from here on add their manager to this game object on the first
	/// read and return the cached instance after that, so every manager shares the object's
	/// lifetime.
	/// </summary>
	public AssetsLoaderManager AssetsLoader {
		get {
			if(assetsLoader == null) {
				 assetsLoader =  gameObject.AddComponent<AssetsLoaderManager>();
			}
			return assetsLoader;
		}
	}
	
	public SoundLoaderManager SoundLoader {
		get {
			if(soundLoader == null) {
				 soundLoader =  gameObject.AddComponent<SoundLoaderManager>();
			}
			return soundLoader;
		}
	}
	
	public AllSounds AllGameSounds {
		get {
			if(allSounds == null) {
				 // Unlike the others, this property only looks up an AllSounds component already
				 // on the object; if none is attached it returns null and tries again on the next
				 // read.
				 allSounds =  gameObject.GetComponent<AllSounds>();
			}
			return allSounds;
		}
	}
	public Purchaser Purchaser {
		get {
			if(purchaser == null) {
				 purchaser =  gameObject.AddComponent<Purchaser>();
			}
			return purchaser;
		}
	}
	public CountdownManager CountdownManager {
		get {
			if(countdownManager == null) {
				 countdownManager =  gameObject.AddComponent<CountdownManager>();
			}
			return countdownManager;
		}
	}
	public AnalyticsManager Analytics {
		get {
			if(analyticsManager == null) {
				 analyticsManager =  gameObject.AddComponent<AnalyticsManager>();
			}
			return analyticsManager;
		}
	}
	
	public FbFunctions FbFunctions {
		get {
			if(fbFunctions == null) {
				 fbFunctions =  gameObject.AddComponent<FbFunctions>();
			}
			return fbFunctions;
		}
	}

	public TutorialManager TutorialManagerRef {
		get {
			if(tutorialManager == null) {
				 tutorialManager =  gameObject.AddComponent<TutorialManager>();
			}
			return tutorialManager;
		}
	}

	public VideoRewardManager VideoRewardManager {
		get {
			if(videoRewardManager == null) {
				 videoRewardManager =  gameObject.AddComponent<VideoRewardManager>();
			}
			return videoRewardManager;
		}
	}

	public TimeDeliveryManager TimeDeliveryManager {
		get {
			if(timeDeliveryManager == null) {
				 timeDeliveryManager =  gameObject.AddComponent<TimeDeliveryManager>();
			}
			return timeDeliveryManager;
		}
	}

	public EnergyManager EnergyManagerRef {
		get {
			if(energyManager == null) {
				 energyManager =  gameObject.AddComponent<EnergyManager>();
			}
			return energyManager;
		}
	}

	public DailyRewardManager DailyRewardManagerRef {
		get {
			if(dailyRewardManager == null) {
				 dailyRewardManager =  gameObject.AddComponent<DailyRewardManager>();
			}
			return dailyRewardManager;
		}
	}

	public SpecialOfferManager SpecialOfferManager {
		get {
			if(specialOfferManager == null) {
				 specialOfferManager =  gameObject.AddComponent<SpecialOfferManager>();
			}
			return specialOfferManager;
		}
	}
	#endregion

	#region MAIN_AREA
	public override void Awake() {
		// The Singleton setup in base.Awake runs before the resolution change.
		base.Awake();
		ChangeResolution();
	}
	
	void Start() {

		// Keeping the object across scene loads also keeps alive every manager component added to
		// it.
		DontDestroyOnLoad(gameObject);
		gameObject.AddComponent<UserInputManager>();
		// Stops the device screen from dimming or sleeping while the game runs.
		Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

		// Plugins go first because InitializeGamePlugins loads the saved game status, and the next
		// line reads the music and effects settings from it.
		InitializeGamePlugins();
		SoundLoader.InitializeSoundManager(GameStatus.MusicStatus, GameStatus.FxStatus);
		VideoRewardManager.InitializeVideoRewardManager();
		TimeDeliveryManager.InitializeManager();

		LoadGraphics();
		
		EnergyManagerRef.InitializeEnergyManager();
		CountdownManager.InitializeCountdownManager();
		DailyRewardManagerRef.InitializeDailyRewardManager();

		// An offer that was seen and has not expired is resumed with StartSpecialOffer; in every
		// other case the manager is only initialized.
		if(!GameStatus.SpecialOfferExpire && GameStatus.SpecialOfferSeen) {
			SpecialOfferManager.StartSpecialOffer();
		} else {
			SpecialOfferManager.InitializeManager();
		}
	}
	
	void InitializeGamePlugins() {
		GameStatus.LoadGameStatus(); 

		Purchaser.StartIntitializePurchaser();
		Advertisements.Instance.Initialize();
		FbFunctions.ActivateApp();
	}
	
	void LoadGraphics() {
		// With the title screen shown, one asset is requested: the interstitial popup if
		// runGameFromStart is set, otherwise whatToLoad through the overload that matches
		// typeToLoad, where popups use the two-argument overload with null.
		if(showTitleScreen) {
			if(!runGameFromStart) {
				Debug.Log("LOADING: " + whatToLoad);
				if(typeToLoad == LoadingType.Scene) {
					AssetsLoader.Load(whatToLoad, LoadingType.Scene, LoadingDirection.TopToBottom);
				}
				if(typeToLoad == LoadingType.Popup) {
					AssetsLoader.Load(whatToLoad, null);
				}
				if(typeToLoad == LoadingType.Interface) {
					AssetsLoader.Load(whatToLoad, LoadingType.Interface, LoadingDirection.TopToBottom);
				}
			}
			else {
				AssetsLoader.Load(PopupNames.InterstitialPopup.ToString(), null);
			}
		}
		else {
			Debug.Log("NOT FIRST SCENE");
			// When the game does not start from the first scene, nothing is loaded; after one
			// second StartFromAnotherScene raises the interface-loaded event as though a load had
			// finished.
			Invoke("StartFromAnotherScene", 1);
		}
	}
	
	void StartFromAnotherScene() {
		AssetsLoaderManager.TriggerInterfaceWasLoadedEvent();
	}
	
	void ChangeResolution() {
		// Only screens wider than 1280 pixels change; both sides are divided by the same ratio, so
		// 1920x1080 becomes roughly 1080x607 at full screen and keeps its aspect ratio.
		if(Screen.width > 1280) {
			float ratio = 1.7777778f;
			int width = (int) (Screen.width / ratio);
			int height = (int) (Screen.height / ratio);
			Screen.SetResolution(width, height, true);
		}
	}

	void OnApplicationFocus(bool focusStatus) {
		// Losing focus schedules reminders and regaining it cancels every scheduled notification,
		// so reminders are pending only while the game is in the background.
		if(!focusStatus) {
			Debug.Log("Focus");
			if(GameStatus.Energy != GameStatus.EnergySlots){
				// Time until energy is full is the wait for the next unit plus one full unit time
				// for each further missing unit: with 5 slots, 2 energy, 3 minutes to the next
				// unit and 10 minutes per unit, that is 3 + 10 x 2 = 23 minutes.
				System.TimeSpan span = System.TimeSpan.FromTicks(EnergyManagerRef.GetTimeSpanToNextEnergy().Ticks + EnergyManagerRef.GetTimeToOneEnergy().Ticks * (GameStatus.EnergySlots - GameStatus.Energy - 1));
				AddNotification(1, "Airport Vehicle Simulator", "Your fuel is full", span);
			}
			
			// The daily reward reminder is scheduled on every focus loss, with no condition.
			AddNotification(2, "Airport Vehicle Simulator", "Claim your daily reward now", DailyRewardManagerRef.GetTimeSpanToNextDay());

			System.TimeSpan deliveryTime = TimeDeliveryManager.GetTimeSpanToNextDelivery();
			// A zero span is skipped; any other span, including a negative one, schedules the
			// delivery notification.
			if(deliveryTime.CompareTo(new System.TimeSpan()) != 0) {
				AddNotification(3, "Airport Vehicle Simulator", "The car was delivered", deliveryTime);
			}
		} 
		else {
			Debug.Log("RESUME");
			Area730.Notifications.AndroidNotifications.cancelAll();
		}
	}

	void OnApplicationPause(bool pause) {
		// Only resuming (pause false) is handled, and it reports app activation again through
		// FbFunctions.
		if(!pause) {
			FbFunctions.ActivateApp();
		}
	} 

	void AddNotification(int id, string title, string body, System.TimeSpan time) {
		NotificationBuilder builder = new NotificationBuilder(id, title, body);
		// Each reminder fires after the given delay, has auto-cancel enabled and uses icons named
		// by resource; setDefaults(-1) is passed to the builder as it stands.
		builder.setTicker("Airport Vehicle Simulator")
				.setDefaults(-1)
				.setDelay(time)
				.setAutoCancel(true)
				.setSmallIcon("ic_stat_action_settings")
				.setLargeIcon("ic_launcher");

		AndroidNotifications.scheduleNotification(builder.build());
	} 
	#endregion
}
