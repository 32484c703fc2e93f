/*
 * Runs a countdown for a timed offer: StartSpecialOffer loads the offer's start time and its
 * duration, then a check runs once per second and compares the elapsed time with that duration.
 * Each tick sends the remaining time to listeners through static events, once as text and once as
 * a TimeSpan. When the duration has passed, the check marks the offer expired in the game status,
 * saves it, raises the expiry event and stops ticking. With debug set, the duration counts in
 * minutes instead of hours.
 */
using System;
using UnityEngine;

public class SpecialOfferManager : MonoBehaviour
{
    public delegate void ClockUpdated(string clock);
    public static event ClockUpdated onClockUpdated;
    /// <summary>
    /// The event is static, so listeners need no reference to the manager; the null check skips the
    /// call when nobody has subscribed.
    /// </summary>
    public static void TriggerClockUpdatedEvent(string clock)
    {
        if (onClockUpdated != null)
        {
            onClockUpdated(clock);
        }
    }	

    public delegate void ClockUpdatedTimeSpam(TimeSpan clock);
    public static event ClockUpdatedTimeSpam onClockUpdatedTimeSpam;
    public static void TriggerClockUpdatedTimeSpamEvent(TimeSpan clock)
    {
        if (onClockUpdatedTimeSpam != null)
        {
            onClockUpdatedTimeSpam(clock);
        }
    }	
      
    public delegate void SpecialOfferExpire();
    public static event SpecialOfferExpire onSpecialOfferExpire;
    public static void TriggerSpecialOfferExpireEvent()
    {
        if (onSpecialOfferExpire != null)
        {
            onSpecialOfferExpire();
        }
    }		

    // ---------------------
    // Components
    // ---------------------	
	
    private GameStatusTracker gameStatus;
    /// <summary>
    /// Fetched from GameManager.Instance on first use and cached after that.
    /// </summary>
    private GameStatusTracker GameStatus{
		get {
			if(gameStatus == null){
				gameStatus = GameManager.Instance.GameStatus;
			}
			return gameStatus;
		}
	}	

    // ---------------------
    // Properties
    // ---------------------	
    private static string specialOfferFileName = "SpecialOffer";
    private DateTime savedTime;
    private int hoursForSpecialOffer;
    private bool debug = false;

    // ---------------------
    // Public methods
    // ---------------------	
    public void InitializeManager()
    {
        	
    }	

	public void StartSpecialOffer()
    {
        savedTime = PersistentTimeManager.LoadTime(specialOfferFileName, true);

        hoursForSpecialOffer = GameStatus.specialOfferDurationHours;

        // The string must match the name CheckSpecialOffer; the first check runs after one second
        // and then every second until CancelInvoke.
        InvokeRepeating("CheckSpecialOffer", 1.0f, 1.0f);

        print(savedTime);
    }    
	    
    // ---------------------
    // Private methods
    // ---------------------
    
    private void CheckSpecialOffer()
    {
        //Get Difference time from now and the time saved
        TimeSpan difference = PersistentTimeManager.CheckTime(savedTime);

        // Integer division counts full durations elapsed: with 24 hours, 23.9 hours elapsed gives
        // 23 / 24 = 0 and 24 hours gives 1, so expiry fires once the whole duration has passed; a
        // zero duration makes this division throw DivideByZeroException.
        if (debug)
        {
            if((int)difference.TotalMinutes / hoursForSpecialOffer > 0)
            {
                GameStatus.SpecialOfferExpire = true;
                GameStatus.SaveGameStatus();
                TriggerSpecialOfferExpireEvent();
                CancelInvoke("CheckSpecialOffer");
            }
        }
        else
        {
            if((int)difference.TotalHours / hoursForSpecialOffer > 0)
            {
                GameStatus.SpecialOfferExpire = true;
                GameStatus.SaveGameStatus();
                TriggerSpecialOfferExpireEvent();
                CancelInvoke("CheckSpecialOffer");
            }
        }

        // This still runs on the tick that expires the offer, so listeners get one final clock
        // update.
        TriggerClockUpdatedEvent(GetRemainingTime());
        TriggerClockUpdatedTimeSpamEvent(GetRemainingTimeTimeSpan());        
    }

    private TimeSpan GetRemainingTimeTimeSpan()
    {
        //Get difference time from now and old saved time
        TimeSpan difference = CheckTime(savedTime);

        // Subtracting the duration leaves a negative span while time remains; for example, 24
        // hours with 3:10:00 elapsed gives -20:50:00.
        if (debug)
        {
            difference = difference.Subtract(new TimeSpan(0, hoursForSpecialOffer, 0));
        }
        else
        {
            difference = difference.Subtract(new TimeSpan(hoursForSpecialOffer, 0, 0));
        }

        return difference;
    }


    private string GetRemainingTime()
    {
        //Get difference time from now and old saved time
        TimeSpan difference = CheckTime(savedTime);

        if (debug)
        {
            difference = difference.Subtract(new TimeSpan(0, hoursForSpecialOffer, 0));
        }
        else
        {
            difference = difference.Subtract(new TimeSpan(hoursForSpecialOffer, 0, 0));
        }

        // Taking absolute values drops the sign, so -20:50:00 shows as 20:50:00; Hours is only the
        // hour component, so any whole days are left out of this text.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", Mathf.Abs(difference.Hours), Mathf.Abs(difference.Minutes), Mathf.Abs(difference.Seconds));

    }

    private TimeSpan CheckTime(DateTime oldTime)
    {
        TimeSpan difference = DateTime.Now.Subtract(oldTime);
        return difference;
    }	
}
