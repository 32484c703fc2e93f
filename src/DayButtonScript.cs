/*
 * Sets up one day tile of the daily reward view from a day index, a DayType state and two amounts.
 * For the waiting day it rewrites the label every 0.1 s with the countdown from the daily reward
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayButtonScript : MonoBehaviour {
	public Image bg;
	public Sprite[] stateSprites;
	public Text dayNumber;
	public Text creditsNumber;
	public Text coinsNumber;
	public GameObject bifa;
	Animator animator;

	public Text animationCoinText;
	public Text animationCreditsText;

	public void Initialize(int _dayNumber, DayType _type, int _creditsNumber, int _coinsNumber)
	{
		// Stops a countdown left running by an earlier Initialize when the tile is set up again.
		CancelInvoke ();
		animator = GetComponent<Animator> ();

		if (_type == DayType.CurrentDayWait) {
			InvokeRepeating ("UpdateTime", 0, 0.1f);
		} else if (_type == DayType.CurrentDayCanOpened) {
			dayNumber.text = "OPEN";
		} else {
			// The day is shown 1-based: index 0 reads "DAY 1".
			dayNumber.text = "DAY " + (_dayNumber+1);
		}

		// stateSprites must be in DayType's order, because the enum value is used as the index.
		bg.sprite = stateSprites [(int)_type];

		string stringValue = _creditsNumber.ToString ();
		creditsNumber.text = stringValue;
		animationCreditsText.text = stringValue;

		stringValue =  _coinsNumber.ToString ();

		coinsNumber.text = stringValue ;
		animationCoinText.text = stringValue;
		
		if (_type != DayType.CurrentDayCanOpened) {
			// Only the day that can be opened responds to clicks.
			gameObject.GetComponent<MyButton> ().enabled = false;
		} else {
			gameObject.GetComponent<MyButton> ().enabled = true;
		}

		if (_type == DayType.CurrentDayComplete) {
			bifa.SetActive (true);
		} else {
			bifa.SetActive (false);
		}

	}
	public void PlayAnimation(){
		// Initialize must run first, because animator is fetched there.
		animator.enabled = true;
	}
	void UpdateTime()
	{
		dayNumber.text = GameManager.Instance.DailyRewardManagerRef.GetReverseTimeToNextDay ();
	}
	void OnDestroy()
	{
	
		CancelInvoke ();
	}

}
