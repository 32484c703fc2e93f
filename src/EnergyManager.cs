/*
 * Refills energy over time and runs a timed unlimited-refill mode, both persisted through
 * PersistentTimeManager files and GameStatus. Once InitializeEnergyManager runs, CheckEnergy and
 * CheckEnergyUnlimited poll each second. The first turns whole elapsed intervals into energy and
 * saves the leftover time, and the second switches unlimited refill off once its window has
 * passed. Energy changes are written to GameStatus and announced through EnergyUpdated.
 */
using UnityEngine;
using System;
using PsychoticLab;

public class EnergyManager:MonoBehaviour {
    /// <summary>
    /// Interval per energy point that CheckEnergy uses.
    /// </summary>
    public int minutesPerEnergy = 10;
    /// <summary>
    /// Used as a count of hours by CheckEnergyUnlimited and GetReverseTimeUnlimited.
    /// </summary>
    public int minutesUnlimited = 2;

    int energy=0;
    int maxEnergy;
    //EnergyFile es para las energias recuperadas por el paso del tiempo.
    static string energyFileName="EnergyFile";
    //EnergyFileUnlimited es para la energia que rellenamos con roce.
    static string energyFileNameUnlimited = "EnergyUnlimited";
    int energyToAdd = 0;
    bool unlimitedRefill;

    GameStatusTracker gameStatus;

    public DateTime savedTime;
    public DateTime savedTimeUnlimited;

    /// <summary>
    /// A fixed ten-minute span used by the countdown methods below; it is not derived from
    /// minutesPerEnergy.
    /// </summary>
    TimeSpan intermediaryTime = new TimeSpan(0,10,0);

    TimeSpan differenceTime;

    public delegate void EnergyUpdated (int energy);

    public static event EnergyUpdated onEnergyUpdated;

    public static void TriggerEnergyUpdatedEvent(int energy)
    {
        if (onEnergyUpdated != null) 
        {
            onEnergyUpdated (energy);
        }
    }

    GameStatusTracker GameStatus {
        get {
            if (gameStatus == null) {
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            }

            return gameStatus;
        }
    }

    public void InitializeEnergyManager()
    {
        if (GameStatus.UnlimitedRefill) {
            // The unlimited start time is loaded only when the mode is already on; otherwise
            // SaveUnlimitedTime sets it when the mode is switched on.
            savedTimeUnlimited = PersistentTimeManager.LoadTime (energyFileNameUnlimited,false);
        }
        savedTime = PersistentTimeManager.LoadTime (energyFileName,false);
        energy = GameStatus.Energy;
        maxEnergy = GameStatus.EnergySlots;
        unlimitedRefill = GameStatus.UnlimitedRefill;

        InvokeRepeating ("CheckEnergy", 1, 1);
        InvokeRepeating("CheckEnergyUnlimited", 1,1); 

    }

    private void CheckEnergy()
    {

        TimeSpan totalTimeAvailable = PersistentTimeManager.CheckTime(savedTime);

        // Whole intervals elapsed: 25 minutes at 10 per energy gives 2.
        energyToAdd = (int)totalTimeAvailable.TotalMinutes / minutesPerEnergy;

        if (energyToAdd > 0)
        {
            UpdateEnergy(energyToAdd);
            // Carries the 5 leftover minutes forward, saving them and moving savedTime to five
            // minutes ago so partial progress is kept. Time still builds up at full energy, and
            // UpdateEnergy's clamp discards the surplus.
            TimeSpan timeFinal = totalTimeAvailable.Subtract(new TimeSpan(0, energyToAdd * minutesPerEnergy, 0));
            PersistentTimeManager.SaveTimeWithDelay(timeFinal,energyFileName);

            savedTime=DateTime.Now.Subtract(timeFinal);
        }
    }

    private void CheckEnergyUnlimited()
    {
        if (GameStatus.UnlimitedRefill)
        {
            TimeSpan totalTimeAvailable = PersistentTimeManager.CheckTime(savedTimeUnlimited);

            // Whole hours elapsed, divided by minutesUnlimited. With 2, the mode turns off once 2
            // whole hours have passed since activation.
            int unlimitedRefillTime = (int)totalTimeAvailable.TotalHours / minutesUnlimited;

            if (unlimitedRefillTime > 0)
            {
                // Turns the mode off; the saved start time is left unchanged.
                UpdateUnlimitedEnergy(false);
            }
        }
    }

    public string GetTimeToNextEnergy()
    {
        // Minutes and seconds elapsed in the current interval. It also refreshes differenceTime
        // for GetReverseTimeToNextEnergy.
        differenceTime = PersistentTimeManager.CheckTime (savedTime);
        return string.Format ("{0:D2}:{1:D2}", differenceTime.Minutes, differenceTime.Seconds);
    }

    public TimeSpan GetTimeSpanToNextEnergy()
    {
        return intermediaryTime.Subtract (PersistentTimeManager.CheckTime (savedTime));
    }

    public TimeSpan GetTimeToOneEnergy()
    {
        return intermediaryTime;
    }

    /*
    *   Tiempo hasta recibir un refill de energia;
    */
    public string GetReverseTimeToNextEnergy()
    {
        //---- REFRESCA LOS VALORES ---
        GetTimeToNextEnergy();
        //-----------------------------


        return string.Format("{0:D2}:{1:D2}", intermediaryTime.Subtract(differenceTime).Minutes, intermediaryTime.Subtract(differenceTime).Seconds);
    }

    //Retorna el tiempo que resta de energia ilimitada
    public string GetReverseTimeUnlimited()
    {
        // Unlimited time remaining: 30 minutes into a 2-hour window formats 01:30:00.
        TimeSpan differenceTime = PersistentTimeManager.CheckTime(savedTimeUnlimited);
        TimeSpan intermediaryTimeH = new TimeSpan(minutesUnlimited, 0, 0);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", intermediaryTimeH.Subtract(differenceTime).Hours, intermediaryTimeH.Subtract(differenceTime).Minutes, intermediaryTimeH.Subtract(differenceTime).Seconds);
    }

    public void UpdateEnergy(int energyToAdd)
    {
        // While unlimited refill is on, energy is set to the maximum in memory only, and the
        // method returns before saving or raising EnergyUpdated.
        if (unlimitedRefill) {
            energy = maxEnergy;
            return;
        }

        // Adds, then clamps to the slot count: 8 + 3 with 10 slots gives 10.
        energy += energyToAdd;
        if (energy > maxEnergy) {
            energy = maxEnergy;
        }


        GameStatus.Energy = energy;
        GameStatus.SaveGameStatus ();

        TriggerEnergyUpdatedEvent (energy);
    }

    /// <summary>
    /// Updates the unlimited energy.
    /// if true unlimited energy refill is activated and is saved in a file the date of activation
    /// </summary>
    /// <param name="status">If set to <c>true</c> status.</param>
    public void UpdateUnlimitedEnergy(bool status)
    {
        // Turning the mode on saves a fresh start time, which restarts the window; turning it off
        // only stores the flag.
        unlimitedRefill = status;
        if (status) {
            SaveUnlimitedTime ();
        }
        Debug.Log ("unlimitedRefill " + unlimitedRefill);

        GameStatus.UnlimitedRefill = unlimitedRefill;
        GameStatus.SaveGameStatus ();
    }

    /// <summary>
    /// Saves the unlimited time.
    /// Call the save function save current time
    /// </summary>
    private void SaveUnlimitedTime()
    {
        PersistentTimeManager.SaveTime (energyFileNameUnlimited);
        // Read back right after saving, so savedTimeUnlimited holds the value as
        // PersistentTimeManager stored it.
        savedTimeUnlimited = PersistentTimeManager.LoadTime (energyFileNameUnlimited, false);
        Debug.Log ("SAVE UNLIMITED TIME " + savedTimeUnlimited);
    }    
}
