/*
 * Builds one parking space per entry in the level's list, all hidden, and enables them one at a
 * time in order. LevelManager calls CheckParkings on each physics step. That method asks the
 * active space for a result, shows or hides the park button as the car moves in or out, and
 * advances on a correct result. It also fires the parking, wrong-way or level-complete events on
 * LevelManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParkingManager : MonoBehaviour 
{
    private bool initialized;
    private ParkingScript[] parkingScripts;
    private ParkingScript activeParking;
    private int currentParking;
    private int total;

    private bool skipParking;
    private bool levelComplete;
    private bool wrongWayParking;

    private ParkingResult result;

    private bool showParkingButton;

    public void InitializeParkings(
        CarCategories category, 
        CarUpgrades carUpgrade, 
        Trailers trailer,
        List<SerializableTransform> parkings)
    {
        initialized = true;

        total = parkings.Count;
        parkingScripts = new ParkingScript[total];

        for (int i = 0; i < total; i++)
        {
            if(trailer == Trailers.None)
            {
                // The prefab name is "Parking" plus the category and upgrade number, with
                // "Trailer" appended when a trailer is used.
                parkingScripts[i] = Instantiate(
                    Resources.Load<GameObject>("ParkingSpaces/Parking" + category + ((int)carUpgrade).ToString())).GetComponent<ParkingScript>();
            }
            else
            {
                parkingScripts[i] = Instantiate(
                    Resources.Load<GameObject>("ParkingSpaces/Parking" + category + ((int)carUpgrade).ToString() + "Trailer")).GetComponent<ParkingScript>();
            }

            parkingScripts[i].Positionate(parkings[i]);
            parkingScripts[i].Disable();
        }

        currentParking = 0;
        ActivateNextParking();
    }

    private void ActivateNextParking()
    {
        Debug.Log("Activate parking " + currentParking);
        // Running past the last index ends the level: checks stop and level completion fires once.
        if(currentParking < total)
        {
            activeParking = parkingScripts[currentParking];
            activeParking.Enable();
        }
        else
        {
            initialized = false;
            levelComplete = true;
            LevelManager.TriggerLevelCompleteEvent();
        }
    }

    public void CheckParkings()
    {
        if(initialized)
        {
            result = activeParking.IsParked();

            // A skip set by MarkAsComplete overrides whatever IsParked returned, for one check
            // only.
            if(skipParking)
            {
                skipParking = false;
                result = ParkingResult.Correct;
            }

            if(result != ParkingResult.Outside)
            {
                // The button event fires only when the in/out state changes, not on every step.
                if(!showParkingButton)
                {
                    showParkingButton = true;
                    Debug.Log("SHOW");
                    LevelManager.TriggerShowParkEvent(showParkingButton);
                }
            }
            else
            {
                if(showParkingButton)
                {
                    showParkingButton = false;
                    Debug.Log("Hide");
                    LevelManager.TriggerShowParkEvent(showParkingButton);
                }
            }

            if(result == ParkingResult.Correct)
            {
                parkingScripts[currentParking].Disable();
                currentParking++;
                ActivateNextParking();

                Debug.Log("TRIGGER???");
                // The event carries the index of the space just finished. It is not fired for the
                // last space, which completes the level instead: with total 3, finishing index 1
                // fires 1, while finishing index 2 only completes the level.
                if(!levelComplete)
                {
                    LevelManager.TriggerParkingCompleteEvent((currentParking - 1));
                }
            }

            // Wrong-way is reported only once per level.
            if(!wrongWayParking && result == ParkingResult.WrongWay)
            {
                wrongWayParking = true;
                LevelManager.TriggerWrongWayParkingEvent();
            }
        }
    }

    public Transform GetActiveParkingPosition()
    {
        return activeParking.transform;
    }

    internal void MarkAsComplete()
    {
        skipParking = true;
    }
}
