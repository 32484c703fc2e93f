/*
 * Runs the garage screen, where the player browses cars by category, buys them or pays to finish a
 * delivery. Start takes the category and tier handed over by MapInterface and subscribes to money
 * and delivery events. It then snaps the scene camera to that car and draws its panel, and a
 * repeating UpdateText keeps the currency, reward and fuel counters current. Arrow and category
 * clicks change currentCategory and carTier, and RotateCamera tweens the camera; when the
 * selection animation ends, UpdateTexts redraws the car's stats and whether it is owned, for sale
 * or being delivered. Popups opened from here read the chosen car and price back through the
 * public getters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GarageInterface : GenericInterfaceController {

	/// <summary>
	/// Price and list index of the car last clicked to buy, kept so the purchase popup can read
	/// them back.
	/// </summary>
	protected int selectedPrice;
	protected int selectedUpgrade;
	/// <summary>
	/// A CarCategories value stored as int; it picks the car list, the camera anchors and the
	/// delivery lookups.
	/// </summary>
	protected int currentCategory;
	GameObject sceneCamera;


	[SerializeField]
	Text moneyText;
	[SerializeField]
	Text hardCurrencyText;

	[SerializeField]
	Sprite buySprite;
	[SerializeField]
	Sprite ownedSprite;

	public CarDisplayInfo carDisplayInfo;
	/// <summary>
	/// Cars of the current category, reloaded by UpdateTexts and indexed by carTier when buying.
	/// </summary>
	GarageCarProperties[] gcp;
	[SerializeField]
	PropertyIcon[] propertyIcon;

	[SerializeField]
	GameObject leftArrow;
	[SerializeField]
	GameObject rightArrow;

	[SerializeField]
	Image buyButtonImage;
	[SerializeField]
	GameObject lockImage;

	[SerializeField]
	CategoryButtonProperties[] categoryButtonProperties;

	public GameObject deliverNowPopup;
	public GameObject deliverNowButton;

	public Text rewardText;

	public Text availableFuelText;
	public Text maxFuelText;

	GarageUtilItems garageUtilItems;

	/// <summary>
	/// Index of the shown car within its category; the matching CarUpgrades value is one higher.
	/// </summary>
	protected int carTier;

	int carsPerCategory;

	/// <summary>
	/// Static, so any code can make every subscribed garage refresh its currency texts and car
	/// state.
	/// </summary>
	public static event UpdateMoney onUpdateMoney;


	public static void TriggerUpdateMoneyEvent(){
		if (onUpdateMoney != null)
			onUpdateMoney ();

	}

	/// <summary>
	/// Hard-currency cost of finishing the shown car's delivery, refreshed by each clock update.
	/// </summary>
	int deliveryNowPrice;

	public Animator animator;


    /// <summary>
    /// Counts the tutorial steps EnableButtons has already started; starts at zero.
    /// </summary>
    int tutorial;

	public override void Start ()
    {
		base.Start ();


		Advertisements.Instance.HideBanner ();


		// The category and tier handed over from the map screen choose the first car shown.
		carTier = MapInterface.carTier;
		currentCategory = MapInterface.carCategory;

		// A category with no tab on this screen falls back to the first tab, at its first car.
		if (GetCategoryButtonProperties ((CarCategories)currentCategory) == null) {
			currentCategory = (int)categoryButtonProperties [0].category;
			carTier = 0;
		}

		UpdateArrows (carTier);

		// Subscribed here and released in OnDestroy, since static events would otherwise keep
		// calling a destroyed screen.
		onUpdateMoney += UpdateMoneyText;

		TimeDeliveryManager.onCarDelivered += HandleonCarDelivered;

		// Raising the event at once fills the currency texts and the car panel before the first
		// repeating update.
		TriggerUpdateMoneyEvent ();

		// The util items must be found before CameraInitialize, which reads the camera and its
		// anchor sets from them.
		garageUtilItems = GameObject.Find ("GarageUtilItems").GetComponent<GarageUtilItems> ();
		sceneCamera = garageUtilItems.cameraObject;

		CameraInitialize ((CarCategories)currentCategory, carTier);

		UpdateCategoryButtons ((CarCategories)currentCategory, false);


		// Counters and countdowns refresh every 0.1 seconds.
		InvokeRepeating ("UpdateText", 0, 0.1f);
	}

	void UpdateText(){
		moneyText.text = GameStatus.TotalCoins.ToString();
		hardCurrencyText.text = GameStatus.TotalHardCurrency.ToString();


		// An unclaimed daily reward shows OPEN; otherwise the countdown to the next day is shown.
		if (GameStatus.CurrentDay < GameStatus.ConsecutiveDays) {
			rewardText.text = "OPEN";
		} else {
			rewardText.text = GameManager.Instance.DailyRewardManagerRef.GetReverseTimeToNextDay ();
		}


		// With unlimited refill, or with no energy left, only the countdown shows; otherwise the
		// energy count sits beside the slot total.
		if (GameStatus.UnlimitedRefill) {
			availableFuelText.gameObject.SetActive (false);
			maxFuelText.gameObject.SetActive (true);
			maxFuelText.text =  GameManager.Instance.EnergyManagerRef.GetReverseTimeUnlimited ();
		} else if (GameStatus.Energy == 0) {
			availableFuelText.gameObject.SetActive (false);
			maxFuelText.gameObject.SetActive (true);
			maxFuelText.text =  GameManager.Instance.EnergyManagerRef.GetReverseTimeToNextEnergy ();
		} else {
			availableFuelText.gameObject.SetActive (true);
			maxFuelText.gameObject.SetActive (true);
			availableFuelText.text = GameStatus.Energy.ToString();
			maxFuelText.text = "\\" + GameStatus.EnergySlots;
		}
		
	}

	/// <summary>
	/// Places the camera on the anchor at once, without a tween, and draws the car panel; Start is
	/// its only caller.
	/// </summary>
	void CameraInitialize(CarCategories carCategory, int carTier){

		CameraPositions cp = garageUtilItems.GetCameraPositions (carCategory);
	
		// The anchor index equals carTier, so each category's points must be ordered like its car
		// list.
		sceneCamera.transform.localPosition = cp.points [carTier].localPosition;
		sceneCamera.transform.localEulerAngles = cp.points [carTier].localEulerAngles;
		UpdateTexts (carTier);
	}

	/// <summary>
	/// Attached by UpdateTexts only while the shown car is being delivered; the stored price gates
	/// DeliverNowButton.
	/// </summary>
	void HandleonClockUpdated (string clock, int _deliveryNowPrice)
	{
		deliveryNowPrice = _deliveryNowPrice;
		carDisplayInfo.deliveryTimeText.text = clock;
		carDisplayInfo.deliveryNowPriceText.text = _deliveryNowPrice.ToString (); 
	}

	/// <summary>
	/// Marks the displayed car owned when the delivered car is it or a higher tier of its category.
	/// </summary>
	void HandleonCarDelivered (CarCategories cat, CarUpgrades tier)
	{
		if (cat != (CarCategories)currentCategory || carTier >= (int)tier)
			return;
		lockImage.SetActive (false);
		deliverNowButton.SetActive (false);
		deliverNowPopup.SetActive (false);
		buyButtonImage.GetComponent<MyButton> ().enabled = false;
		buyButtonImage.sprite = ownedSprite;
		carDisplayInfo.deliveryText.gameObject.SetActive (false);
	}

	/// <summary>
	/// The current category's car count sets where the right arrow stops; a single car shows no arrow.
	/// </summary>
	protected void UpdateArrows(int value){
		// Example: with three cars, 0 hides left and shows right, 2 shows left and hides right,
		// and 1 shows both. The zero case is checked first, so a one-car category never reaches
		// the last-car branch.
		carsPerCategory = GameStatus.GetCategoryProperties (currentCategory).Length;
		if (value == 0) {
			leftArrow.SetActive (false);
			rightArrow.SetActive(carsPerCategory > 1);
		} else if (value == carsPerCategory - 1) {
			leftArrow.SetActive (true);
			rightArrow.SetActive(false);
		} else {
			leftArrow.SetActive (true);
			rightArrow.SetActive(true);
		}
	}

	public override void EnableButtons ()
    {
		base.EnableButtons ();
        // The 1 check comes before the 0 check, so the first call starts only the buy tutorial and
        // the second starts only the map-button one; later calls start neither.
        if (tutorial == 1)
        {
            GameManager.Instance.TutorialManagerRef.ActivateTutorial(TutorialManager.TutorialTypes.MapButton_GarageInterface);
            tutorial++;
        }
        if (tutorial == 0)
        {
             GameManager.Instance.TutorialManagerRef.ActivateTutorial(TutorialManager.TutorialTypes.BuyTier0_GarageInterface);
            tutorial++;
        }

       

       GameManager.Instance.TutorialManagerRef.ShowInterfaceTutorial (gameObject.name, true);


        
    }
	public override void PerformClickActions (GameObject button)
	{
		base.PerformClickActions (button);



		// Each block tests the clicked object's name on its own; buy buttons are matched with
		// Contains rather than by exact name.
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			AssetsLoader.Load (GUIInterfaceNames.MapInterface.ToString (), LoadingType.Interface, LoadingDirection.TopToBottom, true);
		}

		// Arrow clicks move one car, redraw the arrows and start the camera move; buttons stay
		// disabled until the rotate tween calls ActivateInterface.
		if (button.name == "Left") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			carTier--;
			UpdateArrows (carTier);

			RotateCamera ((CarCategories)currentCategory, carTier);
			DisableButtons ();
		}
		if (button.name == "Right") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			carTier++;
			UpdateArrows (carTier);


			TutorialManager.TriggerInterfaceTutorialDone();
			RotateCamera ((CarCategories)currentCategory, carTier);
			DisableButtons ();
		}

		if (button.name == "DailyRewardButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			AssetsLoader.Load (PopupNames.DailyRewardsPopup.ToString (), this);
		}


		if (button.name == "ShopFuelButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			AssetsLoader.Load (PopupNames.FuelPopup.ToString (), this);
		}
		if (button.name == "ShopCoinsButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			AssetsLoader.Load (PopupNames.ShopCoinsPopup.ToString (), this);
		}
		if (button.name == "ShopCreditsButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			AssetsLoader.Load (PopupNames.ShopHardCurrencyPopup.ToString (), this);
					}
		if (button.name == "SettingsButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			AssetsLoader.Load (PopupNames.SelectControlsPopup.ToString (), this);
		}
		if (button.name == "MapButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			TutorialManager.TriggerInterfaceTutorialDone();
			AssetsLoader.Load (GUIInterfaceNames.MapInterface.ToString (), LoadingType.Interface, LoadingDirection.TopToBottom, true);
		}


		// Category tabs deselect the old tab before currentCategory changes, then select the new
		// one and restart at its first car.
		if (button.name == "TruckButton") {
			UpdateCategoryButtons ((CarCategories)currentCategory, true);
			currentCategory = (int)CarCategories.Truck;
			UpdateCategoryButtons ((CarCategories)currentCategory, false);
			carTier = 0;
			UpdateArrows (carTier);
			RotateCamera ((CarCategories)currentCategory, carTier);

		}
		if (button.name == "TaxiButton") {
			UpdateCategoryButtons ((CarCategories)currentCategory, true);
			currentCategory = (int)CarCategories.Taxi;
			UpdateCategoryButtons ((CarCategories)currentCategory, false);
			carTier = 0;
			UpdateArrows (carTier);
			RotateCamera ((CarCategories)currentCategory, carTier);

		}
		if (button.name == "TugButton") {
			UpdateCategoryButtons ((CarCategories)currentCategory, true);
			currentCategory = (int)CarCategories.AirplaneTug;
			UpdateCategoryButtons ((CarCategories)currentCategory, false);
			carTier = 0;
			UpdateArrows (carTier);
			RotateCamera ((CarCategories)currentCategory, carTier);
		}
		if (button.name == "BusButton") {
			UpdateCategoryButtons ((CarCategories)currentCategory, true);
			currentCategory = (int)CarCategories.AirportBus;
			UpdateCategoryButtons ((CarCategories)currentCategory, false);
			carTier = 0;
			UpdateArrows (carTier);
			RotateCamera ((CarCategories)currentCategory, carTier);
		}

		// The price compared here is the one last pushed by the delivery clock for the shown car.
		if (button.name == "DeliverNowButton") {
			if (GameStatus.TotalHardCurrency < deliveryNowPrice) {
				SoundLoader.AddFxSound(SoundNames.ButtonLocked,false);
				AssetsLoader.Load (PopupNames.NotEnoughHardCurrencyPopup.ToString (), this);
			} else {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
				AssetsLoader.Load (PopupNames.DeliveryNowVehiclePopup.ToString (), this);
			}
		}
		if (button.name == "MoreGames") {
			GameManager.Instance.Analytics.NewDesignEvent ("MoreGames:Garage");
			Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000");
		}



		// Price and index are saved first so the buy or not-enough-money popup can read them back;
		// a car already being delivered opens no popup.
		if (button.name.Contains("BuyButton")) {


			// Delivery entries are keyed by upgrade, which is carTier plus one.
			DeliveryTimeForCars dtfc = GameStatus.GetGetDeliveryTimeForSelectedCar((CarCategories)currentCategory,(CarUpgrades)(carTier+1));

			selectedPrice = gcp [carTier].value;
			selectedUpgrade = carTier;

			if (GameStatus.TotalCoins < gcp [carTier].value && !dtfc.delivering) {
				SoundLoader.AddFxSound(SoundNames.ButtonLocked,false);
				AssetsLoader.Load (PopupNames.NotEnoughMoneyPopup.ToString (), this);
			} else if (!dtfc.delivering) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
				AssetsLoader.Load (PopupNames.BuyVehiclePopup.ToString (), this);
			}
			TutorialManager.TriggerInterfaceTutorialDone();
		}

	}

	public int GetSelectedPrice(){
		return selectedPrice;
	}

	public int DeliveryNowPrice(){
		return deliveryNowPrice;
	}
	public CarCategories GetSelectedCarCategory(){
		return (CarCategories)currentCategory;
	}
	/// <summary>
	/// Converts the saved index to an upgrade: index 0 gives CarUpgrades value 1.
	/// </summary>
	public CarUpgrades GetSelectedCarUpgrade(){
		return (CarUpgrades)(selectedUpgrade + 1);
	}
	/// <summary>
	/// Redrawing the car panel after a money change lets a purchase switch the buy button to owned
	/// or delivering.
	/// </summary>
	void UpdateMoneyText(){
		moneyText.text = GameStatus.TotalCoins.ToString();
		hardCurrencyText.text = GameStatus.TotalHardCurrency.ToString ();
		UpdateTexts (carTier);
	}

	/// <summary>
	/// Passing true returns a tab to clickable with its unselected sprite; false marks it selected
	/// and blocks clicks on it.
	/// </summary>
	protected void UpdateCategoryButtons(CarCategories carCat, bool disable){
		CategoryButtonProperties cbp = GetCategoryButtonProperties (carCat);

		if (disable) {
			cbp.categoryButtonImage.transform.GetComponent<MyButton> ().enabled = true;
			cbp.categoryButtonImage.sprite = cbp.unselectSprite;
		} else {
			cbp.categoryButtonImage.transform.GetComponent<MyButton> ().enabled = false;
			cbp.categoryButtonImage.sprite = cbp.selectSprite;
		}
	}

	/// <summary>
	/// Linear search returning the first tab for the category, or null; Start relies on the null to
	/// pick a fallback tab.
	/// </summary>
	CategoryButtonProperties GetCategoryButtonProperties(CarCategories cat){
		for (int i = 0; i < categoryButtonProperties.Length; i++) {
			if(cat == categoryButtonProperties[i].category)
				return categoryButtonProperties[i];
		}
		return null;
	}
	/// <summary>
	/// Both tweens run one second with easeOutExpo; only the rotation names ActivateInterface on
	/// this object as its callback, which re-enables the buttons.
	/// </summary>
	protected void RotateCamera(CarCategories carCategory, int carTier){
		

		CameraPositions cp = garageUtilItems.GetCameraPositions(carCategory);

		TweenManager tm = new TweenManager();
		tm.MakeTween (MoveTween.RotateTo, sceneCamera, cp.points[carTier].localEulerAngles.x, cp.points[carTier].localEulerAngles.y, cp.points[carTier].localEulerAngles.z, 1f, iTween.EaseType.easeOutExpo, true, "ActivateInterface", gameObject, 0, string.Empty);
		tm.MakeTween (MoveTween.MoveTo, sceneCamera, cp.points[carTier].localPosition.x, cp.points[carTier].localPosition.y, cp.points[carTier].localPosition.z, 1f, iTween.EaseType.easeOutExpo, true, string.Empty, gameObject, 0, string.Empty);
		// The Disable trigger plays the selection animation, and ChangeText waits for it to finish
		// before redrawing the texts.
		animator.SetTrigger ("Disable");
		AnimatorManager.onDoneAnimation += ChangeText;
	}

	void ChangeText(AnimatorStateInfo stateinfo){
		// Unsubscribing on the first callback, whatever its state, means each RotateCamera handles
		// at most one finished animation.
		AnimatorManager.onDoneAnimation -= ChangeText;
		if (stateinfo.IsName ("GarageChangeSelectionAnimation")) {
			print (stateinfo.IsName ("GarageChangeSelectionAnimation"));
			UpdateTexts (carTier);
		}
	}

	void ActivateInterface(){
		EnableButtons ();
	}
    void UpdateTexts(int currentCar)
    {

		// gcp is refreshed here so the buy handler prices a car of the current category.
		gcp = GameStatus.GetCategoryProperties(currentCategory);

		// Cars with an index below availableCar are owned. Example: availableCar value 2 means
		// indices 0 and 1 show as owned, and index 2 checks its delivery entry for upgrade 3.
		CarUpgrades availableCar = GameStatus.GetAvailableCar ((CarCategories)currentCategory);
		carDisplayInfo.carNameText.text = gcp [currentCar].name;
		carDisplayInfo.carTierText.text = gcp [currentCar].tier;

		// Loops over the panel's fields, so each car needs at least that many properties; a None
		// icon hides the field's icon.
		for (int i = 0; i < carDisplayInfo.propertyFields.Length; i++) {
			carDisplayInfo.propertyFields [i].propertyName.text = gcp [currentCar].carProperty [i].propertyName;
			carDisplayInfo.propertyFields [i].propertyValue.text = gcp [currentCar].carProperty [i].propertyValue.ToString();

			if (gcp [currentCar].carProperty [i].propertyIcon != CarPropertyIcon.None) {
				
				carDisplayInfo.propertyFields [i].propertyIcon.sprite = GetPropertyIcon (gcp [currentCar].carProperty [i].propertyIcon);
				try{
					carDisplayInfo.propertyFields [i].propertyIcon.gameObject.SetActive (true);
				}catch{}
			} else {
				carDisplayInfo.propertyFields [i].propertyIcon.gameObject.SetActive (false);
			}
		}
		// Detaching first keeps at most one clock subscription, and only while a delivering car is
		// shown.
		TimeDeliveryManager.onClockUpdated -= HandleonClockUpdated;
		if (currentCar < (int)availableCar) {
			lockImage.SetActive (false);
			buyButtonImage.GetComponent<MyButton> ().enabled = false;
			buyButtonImage.gameObject.SetActive (true);
			deliverNowButton.SetActive (false);
			deliverNowPopup.SetActive (false);
			buyButtonImage.sprite = ownedSprite;
			carDisplayInfo.deliveryText.gameObject.SetActive (false);
		} else {
			try{
			DeliveryTimeForCars dtfc = GameStatus.GetGetDeliveryTimeForSelectedCar((CarCategories)currentCategory,(CarUpgrades)(currentCar + 1));
			// Premium cars have no delivery entry: they are for sale until owned.
			if (dtfc != null && dtfc.delivering) {
				lockImage.SetActive (false);
				buyButtonImage.gameObject.SetActive (false);
				deliverNowButton.SetActive (true);
				deliverNowPopup.SetActive (true);



				// The price text is blank until the next clock update fills in the current price.
				carDisplayInfo.deliveryText.text = "Available In:";
				carDisplayInfo.deliveryNowPriceText.text = string.Empty;

				TimeDeliveryManager.onClockUpdated += HandleonClockUpdated;



				GameManager.Instance.TimeDeliveryManager.GetRemainingDeliveryTime ((CarCategories)currentCategory,(CarUpgrades)(currentCar + 1));
				carDisplayInfo.deliveryText.gameObject.SetActive (true);

			} else {
					// Not owned and not delivering: the car is locked and for sale, showing its
					// full delivery time.
					lockImage.SetActive (true);
					buyButtonImage.GetComponent<MyButton> ().enabled = true;
					buyButtonImage.gameObject.SetActive (true);
				deliverNowButton.SetActive (false);
				deliverNowPopup.SetActive (false);
				buyButtonImage.sprite = buySprite;
				carDisplayInfo.deliveryText.text = "Delivery Time";
				carDisplayInfo.deliveryTimeText.text = DeliveringTime(gcp [currentCar].deliveryTime);
				carDisplayInfo.deliveryText.gameObject.SetActive (true);
			}
			}catch{}
		}
    }
	/// <summary>
	/// The input is in hours. From a day up, the hours count the days too, so 30 hours shows
	/// "30:00:00".
	/// </summary>
	string DeliveringTime(int _deliveryTime){
		// Minutes and seconds are always zero, since only hours are passed. Example: 5 gives
		// 05:00:00 through the under-a-day branch.
		TimeSpan gameTimer = new TimeSpan (_deliveryTime, 0,0);
		if (gameTimer.Days >= 1) {
			return string.Format ("{0:D2}:{1:D2}:{2:D2}", (int)gameTimer.TotalHours,Mathf.Abs( gameTimer.Minutes),Mathf.Abs( gameTimer.Seconds));
		} else {
			return string.Format ("{0:D2}:{1:D2}:{2:D2}", Mathf.Abs( gameTimer.Hours),Mathf.Abs( gameTimer.Minutes),Mathf.Abs( gameTimer.Seconds));
		
		}
	}
	/// <summary>
	/// Returns the first sprite registered for the icon type, or null when none matches.
	/// </summary>
	Sprite GetPropertyIcon(CarPropertyIcon iconType){
		for (int i = 0; i < propertyIcon.Length; i++) {
			if (iconType == propertyIcon [i].iconType) {
				return propertyIcon [i].iconSprite;
			}
		}
		return null;
	}
		

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		onUpdateMoney -= UpdateMoneyText;
		TimeDeliveryManager.onCarDelivered -= HandleonCarDelivered;
		// The clock handler is released too, in case a delivering car was shown last.
		TimeDeliveryManager.onClockUpdated -= HandleonClockUpdated;
	}
		
}
