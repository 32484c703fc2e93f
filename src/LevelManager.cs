/*
 * Runs one level. It registers sounds, asks GameStatus for the level's properties and, in the
 * LevelLoaded callback, spawns the car, any trailer, road blocks, camera, parkings, minimap,
 * people and bots. Other components report progress through the static events declared here, each
 * fired by its Trigger method, and the handlers below pause, resume, fail or complete the level.
 * FixedUpdate drives parking checks, the minimap, car movement and the camera, using the input
 * that Update reads each frame. Completion computes the reward and waits for onLevelSaveRequested
 * before coins, level number and unlocked categories are saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelManager : MonoBehaviour 
{
    public delegate void DirectionChanged(int direction);
    public delegate void GamePaused();
    public delegate void GameResumed();
    public delegate void LevelComplete();
    public delegate void LevelFailed(bool canContinue);
    public delegate void LevelSaveRequested(float multiplyAmount);
    public delegate void ParkingComplete(int currentParking);
    public delegate void PlanesTrigger(bool stop);
    public delegate void ShowParkButton(bool show);
    public delegate void SoundTrigger(SoundTriggerType type, bool play);
    public delegate void WrongWayParking();

    private GameStatusTracker gameStatus;
    private AssetsLoaderManager assetsLoader;
    /// <summary>
    /// Inspector-set pairing of a trigger type with a sound. specialSound is built from sound in
    /// Start and is what HandleonSoundTrigger plays or stops.
    /// </summary>
    [Serializable]
    public class SpecialSoundProperties 
    {
        public SoundTriggerType type;
        public SoundNames sound;
        public SpecialSounds specialSound;
    }
    public SpecialSoundProperties[] specialSoundProperties;

    /// <summary>
    /// The events are static, so any component can fire them without a LevelManager reference.
    /// Handlers stay attached past this object's life unless removed, which OnDestroy does. Each
    /// Trigger method does nothing when no handler is subscribed.
    /// </summary>
    public static event GamePaused onGamePaused;
	public static void TriggerOnGamePausedEvent()
	{
		if(onGamePaused != null)
		{
			onGamePaused();
		}
	}

	public static event GameResumed onGameResumed;
	public static void TriggerOnGameResumedEvent()
	{
		if(onGameResumed != null)
		{
			onGameResumed();
		}
	}

    public static event LevelComplete onLevelComplete;
	public static void TriggerLevelCompleteEvent()
    {
		if(onLevelComplete != null)
		{
			onLevelComplete();
		}
	}

    public static event ParkingComplete onParkingComplete;
    public static void TriggerParkingCompleteEvent(int currentParking)
    {
        if(onParkingComplete != null)
        {
            onParkingComplete(currentParking);
        }
    }

    public static event WrongWayParking onWrongWayParking;
    public static void TriggerWrongWayParkingEvent()
    {
        if(onWrongWayParking != null)
        {
            onWrongWayParking();
        }
    }

    public static event LevelFailed onLevelFailed;
    public static void TriggerLevelFailedEvent(bool canContinue)
    {
        if(onLevelFailed != null)
        {
            onLevelFailed(canContinue);
        }
    }

    public static event ShowParkButton onShowParkButton;
    public static void TriggerShowParkEvent(bool show)
    {
        if(onShowParkButton != null)
        {
            onShowParkButton(show);
        }
    }

    public static event LevelSaveRequested onLevelSaveRequested;
    public static void TriggerLevelSaveRequestedEvent(float multiplyAmount)
    {
        if(onLevelSaveRequested != null)
        {
            onLevelSaveRequested(multiplyAmount);
        }
    }

    public static event DirectionChanged onDirectionChanged;
    public static void TriggerDirectionChangedEvent(int direction)
    {
        if(onDirectionChanged != null)
        {
            onDirectionChanged(direction);
        }
    }

    public static event SoundTrigger onSoundTrigger;
    public static void TriggerSoundTriggerEvent(SoundTriggerType type, bool play)
    {
        if(onSoundTrigger != null)
        {
            onSoundTrigger(type, play);
        }
    }

    public static event PlanesTrigger onPlanesTrigger;
    public static void TriggerPlanesTriggerEvent(bool stop)
    {
        if(onPlanesTrigger != null)
        {
            onPlanesTrigger(stop);
        }
    }

    /// <summary>
    /// Set by the first LevelManager to run Start. A later instance leaves it pointing at the
    /// earlier one.
    /// </summary>
    public static LevelManager Instance;

    /// <summary>
    /// Fetched from GameManager on first use and then cached. AssetsLoader below follows the same
    /// pattern.
    /// </summary>
    private GameStatusTracker GameStatus
    {
        get
        {
            if(gameStatus == null)
            {
                gameStatus = GameManager.Instance.GameStatus;
            }
            return gameStatus;
        }
    }
    private AssetsLoaderManager AssetsLoader
    {
        get
        {
            if(assetsLoader == null)
            {
                assetsLoader = GameManager.Instance.AssetsLoader;
            }
            return assetsLoader;
        }
    }

    private CarController carController;
    private CarController trailerController;
    private bool useTrailer;
    private InGameCameraManager cameraManager;
    private IUserInput userInput;
    /// <summary>
    /// Latest input snapshot. Update writes it each frame, and car and trailer Move consume it in
    /// FixedUpdate.
    /// </summary>
    private InputProperties inputProperties = new InputProperties();

    private InGameInterface inGameInterface;
    private ParkingManager parkingManager;
    private LevelProperties levelProperties;

    private PeopleManager peopleManager;

    private BotManager botManager;
    private AirplaneManager airplaneManager;
    
    private Minimap minimap;

    int moneyReceive;
    int moneyLoose;

    private bool levelComplete;

    private bool isPaused;
    private bool levelFailed;

    private bool initialized;
    private bool loadPeople;
    private bool levelHasPeople;
    private bool levelHasTrailers;

    internal bool continueLevel;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
			
        Advertisements.Instance.ShowBanner(BannerPosition.POSITION_TOP);

        // Each configured sound gets its SpecialSounds object, is registered with the sound loader
        // and is stopped at once, so it plays only when HandleonSoundTrigger asks.
        for(int i = 0; i < specialSoundProperties.Length; i++)
        {
            specialSoundProperties[i].specialSound = new SpecialSounds(specialSoundProperties[i].sound);
            GameManager.Instance.SoundLoader.AddSpecialSound(specialSoundProperties[i].specialSound, true);
            specialSoundProperties[i].specialSound.StopSound();
        }


        // ShowParkingButton and UpdateInput call into inGameInterface, which is only assigned in
        // LevelLoaded, so these handlers depend on the level having loaded.
        GameStatusTracker.onInputChanged += UpdateInput;

        onLevelComplete += LevelCompleted;
        onGamePaused += GameIsPaused;
        onGameResumed += GameIsResumed;
        onLevelFailed += LevelWasFailed;
        onParkingComplete += IntermediateParkingComplete;
        onSoundTrigger += HandleonSoundTrigger;
        onPlanesTrigger += HandleonPlanesTrigger;
        onWrongWayParking += WrongWay;
        onShowParkButton += ShowParkingButton;

        // Objects from an earlier level are removed before the new level is requested and built.
        ClearOldLevelObjects();
        // Setup that needs the level data, car or interface continues in LevelLoaded, which
        // receives the properties.
        GameStatus.GetLevelProperties(LevelLoaded);

        GameManager.Instance.SoundLoader.AddLoopSound(SoundNames.InGameMusic, true, true);
        GameManager.Instance.SoundLoader.FadeInLoop();
        // Spends the level's energy cost by passing it as a negative change.
        GameManager.Instance.EnergyManagerRef.UpdateEnergy(-GameStatus.EnergyPerLevel);

        // HandleonPlanesTrigger relies on this AirplaneManager from the same GameObject.
        airplaneManager = transform.GetComponent<AirplaneManager>();
    }

    private void ShowParkingButton(bool show)
    {
        inGameInterface.ShowParkButton(show);
    }

    internal String GetCurrentLevel()
    {
        return levelProperties.name;
    }

    public CarController GetCarController()
    {
        return carController;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1. An
    /// empty doorPosition array would make the indexing throw.
    /// </summary>
    public Transform GetCarDoorPosition()
    {
        return carController.doorPosition[UnityEngine.Random.Range(0, carController.doorPosition.Length)];
    }

    private void LevelLoaded(LevelProperties data)
    {
        // The interface is bound first because later steps and several handlers call into it.
        inGameInterface = AssetsLoader.currentInterface.GetComponent<InGameInterface>();
        inGameInterface.AddEvents();

        levelProperties = data;
        // The prefab path joins the category name and the upgrade's integer value. For example,
        // category Taxi with upgrade value 2 loads "Cars/Taxi2", spawned at the level's start
        // pose.
        carController = Instantiate(
            Resources.Load<GameObject>("Cars/" + levelProperties.requiredCategory + ((int)levelProperties.requiredUpgrade).ToString()), 
            levelProperties.startPosition.position, 
            Quaternion.Euler(levelProperties.startPosition.rotation)).GetComponent<CarController>();
        carController.InitializeCar(false);

        // A trailer spawns at the same start pose and is joined to the car before the camera or
        // parkings read either controller.
        if (levelProperties.requiredTrailer != Trailers.None)
        {
            useTrailer = true;
            trailerController = Instantiate(
                Resources.Load<GameObject>("Cars/" + levelProperties.requiredTrailer.ToString()),
                levelProperties.startPosition.position,
                Quaternion.Euler(levelProperties.startPosition.rotation)).GetComponent<CarController>();
            trailerController.InitializeCar (true);
            ConnectTrailer ();
        }
        for (int i = 0; i < levelProperties.others.Count; i++)
        {
            // Each road block is loaded by its type name and named RoadBlock_ plus its index, for
            // example RoadBlock_0.
            GameObject go = Instantiate(
                Resources.Load<GameObject>("RoadBlocks/" + levelProperties.others[i].type));
            go.name = "RoadBlock_" + i;
            go.transform.SetProperties(levelProperties.others[i].position);
        }

        cameraManager = transform.FindChild("MainCamera").gameObject.AddComponent<InGameCameraManager>();
        // With a trailer, the camera follows the trailer's car camera while still watching the
        // car, and the trailer's camera positions are added to the car's.
        if(useTrailer)
        {
            cameraManager.InitializeCamera(trailerController.GetCarCamera(), carController.GetWatchPoint(), carController.GetAllCamaraPositions());
            cameraManager.AddAditionalCarCameras(trailerController.GetAllCamaraPositions());
        }
        else
        {
            cameraManager.InitializeCamera(carController.GetCarCamera(), carController.GetWatchPoint(), carController.GetAllCamaraPositions());
        }

        // InitializeParkings enables the first parking. The minimap coroutine and
        // IntermediateParkingComplete later ask for that active parking.
        parkingManager = this.gameObject.AddComponent<ParkingManager>();
        parkingManager.InitializeParkings(
            levelProperties.requiredCategory, 
            levelProperties.requiredUpgrade,
            levelProperties.requiredTrailer,
            levelProperties.parkings);

        minimap = GameObject.Find("Minimap").GetComponent<Minimap>();

        // Delay initializes the minimap 1.1 seconds later. Until then UpdateMinimap does nothing,
        // because Minimap checks its own initialized flag.
        StartCoroutine(Delay());

        // Input is built before initialized is set, because Update reads userInput as soon as the
        // flag is true.
        UpdateInput(true);
        initialized = true;

        peopleManager = this.gameObject.AddComponent<PeopleManager>();
        peopleManager.InstantiatePeople(levelProperties.peopleAreas);

        botManager = this.gameObject.AddComponent<BotManager>();
        botManager.InitializeBots(levelProperties.circuits);

        // levelHasPeople decides whether a completed intermediate parking starts a boarding pause.
        if(levelProperties.peopleAreas.Count > 0)
        {
            levelHasPeople = true;
        }

        GameManager.Instance.Analytics.NewProgressionEvent(LevelStatus.Start, levelProperties.name);
    }

    private void ClearOldLevelObjects()
    {
        GameObject go = GameObject.Find("LevelSpecificObjects");
        // Iterates backwards so that destroying children does not shift the indices still to be
        // visited. DestroyImmediate removes them before the new level is built.
        for (int i = go.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(go.transform.GetChild(i).gameObject);
        }
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1.1f);
        minimap.Initialize(carController.transform, parkingManager.GetActiveParkingPosition());    
    }

    private void IntermediateParkingComplete(int currentParking)
    {
        // Boarding pauses the cars. While loadPeople is set, resume and failure handling are
        // ignored until PeoplesAreReady runs.
        if(levelHasPeople)
        {
            Debug.Log("INCARCA OAMENI");
            loadPeople = true;
            inGameInterface.PeopleBoarding(true);
            GameIsPaused();

            // Subscribing before LoadPeople means a completion raised during that call is still
            // received.
            PeopleManager.onAllPeoplesLoaded += PeoplesAreReady;
            peopleManager.LoadPeople(currentParking);
        }
        if(levelHasTrailers)
        {
            Debug.Log("CURRENT TRAILER " + currentParking);
        }
        // ParkingManager has already activated the next parking when this event fires, so the
        // minimap receives the new target.
        minimap.SetParkingPosition(parkingManager.GetActiveParkingPosition());
    }

    private void PeoplesAreReady()
    {
        // loadPeople is cleared before GameIsResumed, because GameIsResumed ignores calls while it
        // is set.
        loadPeople = false;
        inGameInterface.PeopleBoarding(false);
        GameIsResumed();
        PeopleManager.onAllPeoplesLoaded -= PeoplesAreReady;
    }

    public void CompleteParking()
    {
        Debug.Log("COMPLETE PARKING");
        parkingManager.MarkAsComplete();
    }

    private void LevelWasFailed(bool canContinue)
    {
        // A failure is handled at most once until ContinueLevel clears levelFailed, and never
        // while people are boarding.
        if (loadPeople)
        {
            return;
        }
        if (levelFailed)
        {
            return;
        }

        StopSpecialSounds();
        carController.StopSounds();
        EndLevelSound(SoundNames.LevelFailed);

        Advertisements.Instance.HideBanner();
        levelFailed = true;

        // Both vehicles are hard-braked. FixedUpdate stops moving them while levelFailed is true.
        inGameInterface.LevelFailed(canContinue);
        carController.HardBrake();
        if(useTrailer)
        {
            trailerController.HardBrake();
        }

        GameManager.Instance.Analytics.NewProgressionEvent(LevelStatus.Fail, levelProperties.name);
    }

    /// <summary>
    /// Clearing levelFailed lets FixedUpdate move the car again and lets a later failure be
    /// reported.
    /// </summary>
    public void ContinueLevel()
    {
        continueLevel = true;
        levelFailed = false;
        carController.UpdateLife();
    }

    /// <summary>
    /// Unlike pausing, resuming does not check isPaused, so every call outside boarding resumes the
    /// cars.
    /// </summary>
    private void GameIsResumed()
    {
        if (!loadPeople)
        {
            Debug.Log("GameIsResumed");
            isPaused = false;
            carController.Resume();
            if(useTrailer)
            {
                trailerController.Resume();
            }
        }
    }

    /// <summary>
    /// isPaused prevents pausing the cars twice. While it is set, FixedUpdate also skips camera
    /// movement.
    /// </summary>
    private void GameIsPaused()
    {
        if(!isPaused)
        {
            Debug.Log("GameIsPaused");
            isPaused = true;
            carController.Pause();
            if(useTrailer)
            {
                trailerController.Pause();
            }
        }
    }

    private void LevelCompleted()
    {
        // This guard and the self-unsubscribe below both keep completion to a single run.
        if(levelComplete) return;

        levelComplete = true;

        Advertisements.Instance.HideBanner();
        carController.StopSounds();
        StopSpecialSounds();
        EndLevelSound(SoundNames.LevelComplete);

        // Half the damage percent, with integer division, is taken off the reward. Damage 45 gives
        // 22, and with reward 500 moneyLoose is (int)(22 * 500 / 100f) = 110, leaving moneyReceive
        // at 390.
        int damage = carController.GetDamagePercent();
        int halfDamage = damage / 2;

        moneyLoose = (int)(halfDamage * levelProperties.reward / 100f);
        moneyReceive = levelProperties.reward - moneyLoose;

        onLevelComplete -= LevelCompleted;
        inGameInterface.LevelComplete();
        // Rewards are saved only when onLevelSaveRequested fires after completion, using the
        // multiplier the caller supplies.
        onLevelSaveRequested += SaveLevelRewards;

        if(GameStatus.LevelNumber == 10)
        {
            GameManager.Instance.FbFunctions.LogAchievedLevelEvent(GameStatus.LevelNumber, levelProperties.name);
        }

        GameManager.Instance.Analytics.NewProgressionEvent(LevelStatus.Complete, levelProperties.name);
    }

    /// <summary>
    /// Unsubscribing itself means only the first wrong-way report shows the warning and pauses the
    /// game.
    /// </summary>
    private void WrongWay()
    {
        onWrongWayParking -= WrongWay;
        inGameInterface.WrongWay();
        GameIsPaused();
    }

    /// <summary>
    /// The end-of-level sound plays only when the sound loader reports effects as enabled.
    /// </summary>
    private void EndLevelSound(SoundNames sound)
    {
        if(GameManager.Instance.SoundLoader.GetFxStatus())
        {
            GameManager.Instance.SoundLoader.AddFxSound(sound);
        }
    }

    public int GetLevelReward()
    {
        return levelProperties.reward;
    }

    public int GetLevelEarnings()
    {
        return moneyReceive;
    }

    public int GetLevelPenalty()
    {
        return moneyLoose;
    }

    /// <summary>
    /// The multiplier scales the earnings and the result is truncated: 390 times 1.5 adds 585
    /// coins.
    /// </summary>
    private void SaveLevelRewards(float multyplyAmount)
    {
        GameStatus.TotalCoins += (int)(multyplyAmount * moneyReceive);
        GameStatus.AddPlayedLevel(levelProperties.name);

        // Unsubscribing stops a second save request from adding coins and advancing the level
        // again.
        onLevelSaveRequested -= SaveLevelRewards;

        // LevelNumber advances before UnlockCars, so the unlock checks see the new number. A save
        // that raises it to 4 unlocks Taxi.
        GameStatus.LevelNumber++;

        UnlockCars();

        GameStatus.SaveGameStatus();
    }

    /// <summary>
    /// Levels 2, 4 and 5 unlock on an exact match. The &gt;= checks for 6 and 7 request Ambulance
    /// and BaggageTug again on every later save.
    /// </summary>
    private void UnlockCars()
    {
        if(GameStatus.LevelNumber == 2)
        {
            GameStatus.UpdateAvailableCategories(CarCategories.AirplaneTug);
        }
        if(GameStatus.LevelNumber == 4)
        {
            GameStatus.UpdateAvailableCategories(CarCategories.Taxi);
        }
        if(GameStatus.LevelNumber == 5)
        {
            GameStatus.UpdateAvailableCategories(CarCategories.Truck);
        }
        if(GameStatus.LevelNumber >= 6)
        {
            GameStatus.UpdateAvailableCategories(CarCategories.Ambulance);
        }
        if(GameStatus.LevelNumber >= 7)
        {
            GameStatus.UpdateAvailableCategories(CarCategories.BaggageTug);
        }
    }

    /// <summary>
    /// Joins the trailer to the car with a ConfigurableJoint on the car, anchored at the car's
    /// hook. Linear motion and angular Z are locked, while angular X and Y keep their default of
    /// Free. With the axis up and the secondary axis along x, the trailer can swivel about the
    /// hitch and tilt but cannot separate or roll.
    /// </summary>
    private void ConnectTrailer()
    {
        ConfigurableJoint joint = carController.gameObject.AddComponent<ConfigurableJoint>();
        HookProperties hook = carController.GetHook();

        joint.anchor = hook.anchor;
        joint.axis = new Vector3(0f, 1f, 0f);
        joint.secondaryAxis = new Vector3(1f, 0f, 0f);
        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;
        joint.angularZMotion = ConfigurableJointMotion.Locked;

        joint.connectedBody = trailerController.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// The previous input is disabled before it is replaced. The Left and Right variants of arrows,
    /// tilt and wheel build the same class; only the inputType passed to the interface tells them
    /// apart.
    /// </summary>
    private void UpdateInput(bool instant)
    {
        if(userInput != null)
        {
            userInput.DisableInput();
        }
        InputOptions inputType = GameStatus.GetSelectedInput();

        switch(inputType)
        {
            case InputOptions.Keyboard:
                userInput = new KeyboardInput();
                break;
            case InputOptions.ArrowsLeft:
                userInput = new ArrowsInput();
                break;
            case InputOptions.ArrowsRight:
                userInput = new ArrowsInput();
                break;
            case InputOptions.TiltLeft:
                userInput = new TiltInput();
                break;
            case InputOptions.TiltRight:
                userInput = new TiltInput();
                break;
            case InputOptions.WheelLeft:
                userInput = new WheelInput();
                break;
            case InputOptions.WheelRight:
                userInput = new WheelInput();
                break;
        }

        // The new input is initialized only when InputChangeDone fires, and that handler
        // unsubscribes itself. When instant is true the interface objects switch at once;
        // otherwise the interface's coroutine performs the change.
        GameStatusTracker.onInputChangeDone += InputChangeDone;

        if(instant)
        {
            inGameInterface.UpdateGameobjects(inputType);
        }
        else
        {
            StartCoroutine(inGameInterface.SetCorrectInterface(inputType));
        }

    }

    private void InputChangeDone()
    {
        GameStatusTracker.onInputChangeDone -= InputChangeDone;
        userInput.InitializeInput();
    }

    /// <summary>
    /// Play and stop act only on a change of state, so repeated triggers do not restart a sound
    /// that is already playing.
    /// </summary>
    private void HandleonSoundTrigger(SoundTriggerType type, bool play)
    {
        SpecialSounds sound = GetSpecialSound(type);

        if(play)
        {
            if(!sound.IsPlaying())
            {
                sound.PlaySound();
            }
        }
        else
        {
            if(sound.IsPlaying())
            {
                sound.StopSound();
            }
        }
    }

    private void HandleonPlanesTrigger(bool stop)
    {
        if(stop)
        {
            airplaneManager.AirplanesStop();
        }
        else
        {
            airplaneManager.StartThePlanes();
        }
    }

    /// <summary>
    /// The first entry with a matching type wins, and null is returned when no entry has that type.
    /// </summary>
    private SpecialSounds GetSpecialSound(SoundTriggerType type)
    {
        for (int i = 0; i < specialSoundProperties.Length; i++)
        {
            if (type == specialSoundProperties[i].type)
            {
                return specialSoundProperties[i].specialSound;
            }
        }
        return null;
    }

    private void StopSpecialSounds()
    {
        for (int i = 0; i < specialSoundProperties.Length; i++)
        {
            specialSoundProperties[i].specialSound.StopSound();
        }
    }

    public bool LevelIsEnded()
    {
        return levelComplete || levelFailed;
    }

    /// <summary>
    /// Nothing runs until LevelLoaded sets initialized. While the level is in play, the parking
    /// check runs first and may end the level within the same step. The cars are moved even while
    /// paused, but the camera is not.
    /// </summary>
    void FixedUpdate()
    {
        if (initialized)
        {
            if(!levelComplete && !levelFailed)
            {
                parkingManager.CheckParkings();
                minimap.UpdateMinimap();

                carController.Move(inputProperties);
                if(useTrailer)
                {
                    trailerController.Move(inputProperties);
                }

                if(!isPaused)
                {
                    cameraManager.Move();
                }
            }
            else if(levelComplete)
            {
                // After completion both vehicles are told to stop on every physics step. After a
                // failure neither branch runs.
                carController.Stop();
                if(useTrailer)
                {
                    trailerController.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Input is sampled every frame rather than every physics step. It is still read after a
    /// failure, so a continued level starts from current input.
    /// </summary>
    void Update()
    {
        if(initialized && !levelComplete)
        {
            inputProperties = userInput.GetUserInput();
            cameraManager.Rotate();
        }
    }
        
    /// <summary>
    /// Every static subscription is removed so the static events stop invoking this destroyed
    /// manager. Removing a handler that was never added has no effect.
    /// </summary>
    private void OnDestroy()
    {
        GameStatusTracker.onInputChanged -= UpdateInput;
        GameStatusTracker.onInputChangeDone -= InputChangeDone;
        PeopleManager.onAllPeoplesLoaded -= PeoplesAreReady;

        onLevelComplete -= LevelCompleted;
        onLevelFailed -= LevelWasFailed;

        onGamePaused -= GameIsPaused;
        onGameResumed -= GameIsResumed;
        onParkingComplete -= IntermediateParkingComplete;
        onLevelSaveRequested -= SaveLevelRewards;
        onSoundTrigger -= HandleonSoundTrigger;
        onPlanesTrigger -= HandleonPlanesTrigger;

        onWrongWayParking -= WrongWay;
        onShowParkButton -= ShowParkingButton;

        if(userInput != null)
        {
            userInput.DisableInput();
        }

        // Any exception from fading out the music is caught and ignored so teardown finishes.
        try
        {
            GameManager.Instance.SoundLoader.FadeOutLoop();
        }
        catch
        {}
    }
}
