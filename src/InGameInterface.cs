/*
 * Runs the driving HUD: gear markers, speed and RPM needles, life and shield bars, the park button
 * and the on-screen controls for the chosen input. ListenForInterfaceWasLoadedEvent subscribes to
 * direction changes and to the loaded event. AllWasLoaded then takes the car controller and calls
 * MakeActions, which opens the level text popup or the first-run control popup, or else enables
 * the buttons. Each closed popup calls MakeActions again, so the chain moves on.
 * SetCorrectInterface hides the HUD, waits for the hide animation, swaps the control objects and
 * shows the HUD again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InGameInterface : GenericInterfaceController {

	/// <summary>
	/// A static event carrying life and shield fractions; the HUD listens only after AddEvents is
	/// called.
	/// </summary>
	public delegate void LifeChange(float lifePercent, float shieldPercent);
	public static event LifeChange onLifeChange;


	bool showControlSelection;
	public InputOptionInterfaceProp[] drivingInterface;

	CarController carController;

	public GameObject drive;
	public GameObject reverse;

	[SerializeField]
	Transform rpmNeedle;
	[SerializeField]
	Transform speedNeedle;
	[SerializeField]
	Image lifeImage;
	public Text lifeText;

	float valueSpeedNeedle;

	public Text level;

	public GameObject parkButton;

	public GameObject shield;
	public Image shieldFill;

	public GameObject boardingText;

	public static void TriggerLifeChangeEvent(float lifePercent, float shieldPercent){
		if (onLifeChange != null)
			onLifeChange (lifePercent, shieldPercent);
	}
    public override void ListenForInterfaceWasLoadedEvent()
    {
        LevelManager.onDirectionChanged += DirectionChanged;
        AssetsLoaderManager.onInterfaceWasLoaded += AllWasLoaded;
    }
    public override void AllWasLoaded()
    {
        // The handler unsubscribes itself so it runs once per load.
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
        GameStatusTracker.TriggerInputChangeDoneEvent();
        carController = LevelManager.Instance.GetCarController();
        MakeActions();
    }

	public void AddEvents(){
		Debug.Log ("ADD EVENTS");
		onLifeChange += HandleonLifeChangeEvent;
	}

	public override void Start()
    {
		ShowParkButton (false);
		PeopleBoarding (false);
		base.Start();
	}





	void HandleonLifeChangeEvent (float life, float _shield)
	{
		Debug.Log ("IN GAME VALUE " + life + " shield " + _shield);
		// A positive shield shows the shield fill and blanks the life text. Otherwise life is
		// capped at 1 and truncated to a percent: 0.456 shows 45 %, and 1.2 shows 100 %.
		if (_shield <= 0) {
			shield.SetActive (false);
			if (life > 1)
				life = 1;
			lifeImage.fillAmount = life;
			lifeText.text = (int)(life *100 ) + " %";
		} else {
			shield.SetActive (true);
			shieldFill.fillAmount = _shield;
			lifeText.text = string.Empty;
		}

	}






	void DirectionChanged (int direction)
	{
		// Only 1 shows the drive marker; any other value shows reverse.
		if (direction == 1) {
			drive.SetActive (true);
			reverse.SetActive(false);
		} else {
			drive.SetActive(false);
			reverse.SetActive(true);
		}
	}

	void MakeActions(){
		level.text = LevelManager.Instance.GetCurrentLevel ();
		// The text popup goes first; showControlSelection limits the first-run control popup to
		// one showing per HUD, after which MakeActions falls through to EnableButtons.
		if(GameStatus.CurrentLevelHasText){
			GameStatus.currentLevelTextShown = true;
			AssetsLoader.Load (PopupNames.TextPopup.ToString (), this);
		}
		else if (GameStatus.IsFirstRun && !showControlSelection) {
			showControlSelection = true;
			AssetsLoader.Load (PopupNames.SelectControlsPopup.ToString (), this);
		} else {
			EnableButtons ();
		}
	}

	public override void EnableButtons ()
    {
        base.EnableButtons ();
	}
	public override void PerformClickActions (GameObject button)
	{
		base.PerformClickActions (button);
		if (button.name == InterfaceButtons.Menu.ToString ()) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			AssetsLoader.Load ("InGameMenuPopup", this);
		}

		if (button.name == "Complete") {
			LevelManager.TriggerLevelCompleteEvent ();
		}
		if (button.name == "CameraButton") {
			InGameCameraManager.TriggerCameraChangeEvent();
		}
		if (button.name == "HornButton") {
            CarController.TriggerHornPressedEvent();
		}

		// Parking costs 3 hard currency, taken before the level manager completes the parking.
		if (button.name == "Park") {
			GameStatus.TotalHardCurrency -= 3;
			LevelManager.Instance.CompleteParking ();

		}
	}
	public override void PopupWasClosed (string name)
	{
		MakeActions ();
	}

	public void ShowParkButton(bool state){
		parkButton.SetActive (state);
		// The button stays hidden while the balance is under the 3 that the park click deducts.
		if (GameStatus.TotalHardCurrency < 3){
			parkButton.SetActive(false);
		}
	}

	void Update(){

		// Speed is converted from metres per second with the 3.6 factor, scaled by 2.7 and
		// negated, then eased toward at five times the frame time; the RPM needle turns -180
		// degrees per RPM unit, so 0.5 gives -90.
		if (carController != null) {

			//lerp the value for a smother transition (looks better)
			valueSpeedNeedle = Mathf.Lerp (valueSpeedNeedle, carController.GetCarVelocity () * -3.6f * 2.7f,Time.deltaTime * 5);

			rpmNeedle.localEulerAngles = new Vector3 (rpmNeedle.localEulerAngles.x, rpmNeedle.localEulerAngles.y, -carController.GetEngineRPM () * 180);
			speedNeedle.localEulerAngles = new Vector3 (speedNeedle.localEulerAngles.x, speedNeedle.localEulerAngles.y, valueSpeedNeedle);


		}
	}

	public IEnumerator SetCorrectInterface(InputOptions selectedInput){
		// The flag is cleared before subscribing, so the loop waits for a fresh hide animation.
		changeObjects = false;
		Debug.Log ("SetCorrectInterface()" + selectedInput);
		AnimatorManager.onDoneAnimation += AnimationDone;
		GetComponent<Animator> ().SetTrigger ("Hide");


		// Polls once per frame until AnimationDone sees HideInterfaceAnimation finish.
		while (!changeObjects) {
			yield return null;
		}

		UpdateGameobjects (selectedInput);
		GetComponent<Animator> ().SetTrigger ("Show");
	}

	void AnimationDone(AnimatorStateInfo stateinfo){
		// Other states leave the handler subscribed until the hide animation reports.
		if (stateinfo.IsName ("HideInterfaceAnimation")) {
			changeObjects = true;
			AnimatorManager.onDoneAnimation -= AnimationDone;
		}

	}
	bool changeObjects;
	public void UpdateGameobjects(InputOptions selectedInput){


		// Every set is switched off first, so an object shared by several sets ends active only
		// when the chosen set holds it.
		for (int i = 0; i < drivingInterface.Length; i++) {
			for (int j = 0; j < drivingInterface[i].objectToActivate.Length; j++) {
				drivingInterface [i].objectToActivate [j].SetActive (false);
			}
		}

		ActivateDrivingInterface (selectedInput);
	}

	void ActivateDrivingInterface(InputOptions selectedInput){
		for (int i = 0; i < drivingInterface.Length; i++) {
			// Only the first entry for the input type is activated.
			if (drivingInterface [i].inputType == selectedInput) {
				for (int j = 0; j < drivingInterface[i].objectToActivate.Length; j++) {
					drivingInterface [i].objectToActivate [j].SetActive (true);
				}
				return;
			}
		}
	}

	public override void OnDestroy()
    {
		AnimatorManager.onDoneAnimation -= AnimationDone;	
		LevelManager.onDirectionChanged -= DirectionChanged;
		onLifeChange -= HandleonLifeChangeEvent;
		base.OnDestroy ();
	}

	internal void LevelComplete ()
	{
		AssetsLoader.Load (PopupNames.LevelCompletePopup.ToString (), this);
	}

	internal void LevelFailed (bool canContinue)
	{
		// Set before loading, so the popup can read whether continuing with an ad is offered.
		LevelFailedPopup.canContinueWithAd =  canContinue;
		AssetsLoader.Load (PopupNames.LevelFailedPopup.ToString (), this);
	}
    internal void WrongWay()
    {
        AssetsLoader.Load(PopupNames.WrongWayPopup.ToString(), this);
    }
    internal void PeopleBoarding(bool visible){
		boardingText.SetActive (visible);
	}
}
