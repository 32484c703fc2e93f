/*
 * Advances a daily streak each time 24 hours pass since a persisted start time, checking once per
 * second after InitializeDailyRewardManager. One elapsed day extends the streak in GameStatus,
 * while two or more reset it. The leftover time is saved so the next day is measured from the last
 * whole-day boundary, and listeners are told through DaysUpdated.
 */
using UnityEngine;
using System;
using PsychoticLab;

public class DailyRewardManager : MonoBehaviour {



	TimeSpan timePerReward=new TimeSpan(24,0,0);
	TimeSpan intermediaryTime;

	TimeSpan differenceTime;

	static string dailyRewardFileName="dailyReward";

	DateTime savedTime;

	GameStatusTracker gameStatus;


    public delegate void DaysUpdated ();

    public static event DaysUpdated onDaysUpdated;

    public static void TriggerDaysUpdatedEvent()
    {
        if (onDaysUpdated != null) 
        {
            onDaysUpdated ();
        }
    }

	GameStatusTracker GameStatus {
		get {
			if (gameStatus == null) {
				gameStatus = GameManager.Instance.GameStatus;
			}

			return gameStatus;
		}
	}

	public void InitializeDailyRewardManager()
	{
		savedTime = PersistentTimeManager.LoadTime (dailyRewardFileName, true);

        intermediaryTime=timePerReward;

        InvokeRepeating("UpdateValue",1,1);
	}   

    void UpdateValue()
    {   
        TimeSpan totalTimeAvailable = PersistentTimeManager.CheckTime(savedTime);
        // Whole days elapsed, by integer tick division: 30 hours gives 1, 50 hours gives 2.
        long reward = totalTimeAvailable.Ticks / timePerReward.Ticks;
        
        if (reward > 0)
        {
            if (reward >= 2)
            {
                GameStatus.ConsecutiveDays = 1;
                GameStatus.CurrentDay = 0;
            } else {
                // Extends the streak only when ConsecutiveDays equals CurrentDay; otherwise, or
                // after two or more days, the streak restarts at 1 with CurrentDay 0.
                if (GameStatus.ConsecutiveDays - GameStatus.CurrentDay == 0) {
                    GameStatus.ConsecutiveDays++;
                } else {
                    GameStatus.ConsecutiveDays = 1;
                    GameStatus.CurrentDay=0;
                }
            }

            // Keeps what is left past the whole days: after 30 hours it saves 6 hours and moves
            // savedTime to six hours ago.
            TimeSpan timeFinal = new TimeSpan(totalTimeAvailable.Ticks % timePerReward.Ticks);
            PersistentTimeManager.SaveTimeWithDelay(timeFinal,dailyRewardFileName);
            savedTime=DateTime.Now.Subtract(timeFinal);
            GameStatus.SaveGameStatus();
            TriggerDaysUpdatedEvent();
            
        }
    }

	public string GetTimeToNextDay()
	{
        // Reports the time elapsed since savedTime, not the time remaining. It also refreshes
        // differenceTime for GetReverseTimeToNextDay.
        differenceTime = PersistentTimeManager.CheckTime(savedTime);
        return string.Format("{0:D2}:{1:D2}", differenceTime.Hours,differenceTime.Minutes);
	}

	public TimeSpan GetTimeSpanToNextDay()
	{
		return intermediaryTime.Subtract (PersistentTimeManager.CheckTime (savedTime));
	}

    /// <summary>
    /// Time remaining until the next day: after 6h30m elapsed it formats 17:30:00.
    /// </summary>
    public string GetReverseTimeToNextDay()
    {
        //---- REFRESCA LOS VALORES ---
        GetTimeToNextDay();
        //-----------------------------

        return string.Format("{0:D2}:{1:D2}:{2:D2}", intermediaryTime.Subtract(differenceTime).Hours, 
        intermediaryTime.Subtract(differenceTime).Minutes, intermediaryTime.Subtract(differenceTime).Seconds);
    }
}
