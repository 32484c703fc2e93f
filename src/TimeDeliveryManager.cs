/*
 * Tracks the delivery of ordered cars, one category and tier at a time. For that car it loads the
 * saved order time, the tier's delivery hours and its instant-delivery price, then a coroutine
 * checks every second whether the time has passed. Each tick broadcasts the remaining time and an
 * instant-delivery price that shrinks in step with the time left. On arrival it updates and saves
 * the game status and raises the delivered event. The car being tracked lives in shared fields, so
 * starting another delivery replaces the previous one, while GetTimeSpanToNextDelivery reads all
 * saved deliveries separately.
 */
using System;
using UnityEngine;
using System.Collections;

public class TimeDeliveryManager : MonoBehaviour
{
    public delegate void ClockUpdated(string clock, int deliveryNowPric);
    public static event ClockUpdated onClockUpdated;
    public static void TriggerClockUpdatedEvent(string clock, int deliveryNowPrice)
    {
        if (onClockUpdated != null)
        {
            onClockUpdated(clock, deliveryNowPrice);
        }
    }

    public delegate void CarDelivered(CarCategories cat, CarUpgrades tier);
    public static event CarDelivered onCarDelivered;
    public static void TriggerCarDeliveredEvent(CarCategories cat, CarUpgrades tier)
    {
        if (onCarDelivered != null)
        {
            onCarDelivered(cat, tier);
        }
    }       

    // ---------------------
    // Components
    // ---------------------

    private GameStatusTracker gameStatus;
    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = GameManager.Instance.GameStatus;
            }
            return gameStatus;
        }
    }

    // ---------------------
    // Properties
    // ---------------------	
    private GarageCarProperties[] gcp;
    private DateTime savedTime;
    private int hoursForDelivery;
    private int priceForDeliveryNow;
    private int currentPrice;
    private CarCategories carCategory;
    private CarUpgrades carTier;
    private bool debug = false;

    // ---------------------
    // Public methods
    // ---------------------	
    public void InitializeManager()
    {
        CheckIfVehiclesAreDelivered();
    }

    public void CheckIfVehiclesAreDelivered()
    {
        DeliveryTimeForCars[] deliveryTimeForCars = GameStatus.GetDeliveryTimeForCars();
        for (int i = 0; i < deliveryTimeForCars.Length; i++)
        {
            if (deliveryTimeForCars[i].delivering == true)
            {
                GetRemainingDeliveryTime(deliveryTimeForCars[i].category, deliveryTimeForCars[i].tier);
            }
        }

        // A started coroutine runs up to its first yield straight away, so each delivering car
        // above got one check, and delivery if it was due, before the next car replaced it; this
        // call then leaves no tracking coroutine running.
        StopAllCoroutines();
    }


    public void GetRemainingDeliveryTime(CarCategories cat, CarUpgrades tier)
    {
        //Get the vehicules behaviour
        gcp = GameStatus.GetCategoryProperties((int)cat);

        //Get Category and Tier of the delivering vehicle
        carCategory = cat;
        carTier = tier;

        // Only one car is tracked at a time, so the previous car's coroutine is stopped before its
        // fields are overwritten.
        StopAllCoroutines();

        //Hour left for delivering
        hoursForDelivery = gcp[(int)tier -1].deliveryTime;

        priceForDeliveryNow = gcp[(int)tier - 1].deliveryNowPrice;

        //Saved time in which the vehicle has been called for delivery
        savedTime = LoadTime(GetTimeFromSave(cat, tier));

        StartCoroutine(CheckIfCarIsDelivered());
    }
	
	private IEnumerator CheckIfCarIsDelivered()
    {
        while (true)
        {
            //Get Difference in time since the save of the time
            TimeSpan difference = CheckTime(savedTime);

            int minutesRemains = (hoursForDelivery * 60 ) - (int)difference.TotalMinutes;

            // The price scales with the share of delivery time still left, rounded up: with 2
            // hours, a price of 50 and 30 minutes elapsed, 90 minutes remain and ceil(90 * 50 /
            // 120) = ceil(37.5) = 38.
            currentPrice = (int) Mathf.Ceil((float)( minutesRemains * priceForDeliveryNow) / (hoursForDelivery * 60));

            if (debug)
            {
                if ((int)difference.TotalMinutes / hoursForDelivery > 0)
                {
                    CarWasDelivered();
                    StopAllCoroutines();
                }               
            }
            else
            {
                // This uses the same integer-division rule as the offer timer: it is true once the
                // whole elapsed hours reach hoursForDelivery.
                if ((int)difference.TotalHours / hoursForDelivery > 0)
                {
                    CarWasDelivered();
                    StopAllCoroutines();
                }
            }
            // The stopped coroutine still finishes this pass, so one last clock update follows a
            // delivery.
            TriggerClockUpdatedEvent(GetRemainingTimeToDelivery(), currentPrice);

            yield return new WaitForSeconds(1.0f);
        }
    }   

    private string GetRemainingTimeToDelivery()
    {
        //Get difference time from now and old saved time
        TimeSpan difference = CheckTime(savedTime);

        if (debug)
        {
            difference = difference.Subtract(new TimeSpan(0, hoursForDelivery, 0));
        }
        else
        {
            difference = difference.Subtract(new TimeSpan(hoursForDelivery, 0, 0));
        }
        
        // Unlike the offer clock, TotalHours keeps whole days in the hour field, so 26 hours left
        // shows as 26:00:00.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", Mathf.Abs((int)difference.TotalHours), Mathf.Abs(difference.Minutes), Mathf.Abs(difference.Seconds));
       
    }

    private string GetTimeFromSave(CarCategories cat, CarUpgrades tier)
    {
        DeliveryTimeForCars[] deliveryTimeForCars = GameStatus.GetDeliveryTimeForCars();
        for (int i = 0; i < deliveryTimeForCars.Length; i++)
        {
            if (deliveryTimeForCars[i].category == cat && deliveryTimeForCars[i].tier == tier)
            {
                return deliveryTimeForCars[i].time;
            }
        }

        // When no entry matches, the empty string reaches LoadTime, where Convert.ToInt64 throws
        // FormatException.
        return string.Empty;

    }    

    public void SaveTimeForDelivery(CarCategories cat, CarUpgrades tier)
    {
        GameStatus.SaveTimeForDelivery(cat, tier);
        GameStatus.SaveGameStatus();
    }

    private DateTime LoadTime(string _time)
    {
        return DateTime.FromBinary(Convert.ToInt64(_time));
    }

    private TimeSpan CheckTime(DateTime oldTime)
    {
        return DateTime.Now.Subtract(oldTime);
    }	
    
    public TimeSpan GetTimeSpanToNextDelivery()
    {
        // Zero while no vehicle is on its way; otherwise the shortest time left to a delivery.
        TimeSpan minTimeSpan = new TimeSpan();

        DeliveryTimeForCars[] deliveryTimeForCars = GameStatus.GetDeliveryTimeForCars();
        for (int i = 0; i < deliveryTimeForCars.Length; i++)
        {
            if (deliveryTimeForCars[i].delivering == true)
            {
                DateTime oldTime = LoadTime(deliveryTimeForCars[i].time);
                TimeSpan timeLeft = new TimeSpan(GameStatus.GetCategoryProperties((int)deliveryTimeForCars[i].category)[(int)deliveryTimeForCars[i].tier - 1].deliveryTime, 0, 0).Subtract(CheckTime(oldTime));
                // Zero marks "none found yet", so the first delivering car always sets the
                // minimum; overdue cars give negative spans and count as the smallest.
                if(minTimeSpan == TimeSpan.Zero || minTimeSpan > timeLeft)
                {
                    minTimeSpan = timeLeft;
                }
            }
        }

        return minTimeSpan;
    }

    public void CarWasDelivered()
    {
        // Acts on carCategory and carTier from the last GetRemainingDeliveryTime call; the status
        // is saved before listeners hear of the delivery.
        StopAllCoroutines();
        GameStatus.UpdateAvailableCars(carCategory, carTier);
        GameStatus.CarWasDelivered(carCategory, carTier);
        GameStatus.SaveGameStatus();
        TriggerCarDeliveredEvent(carCategory, carTier);
    }
}
