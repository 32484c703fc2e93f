/*
 * Spawns the pedestrians for every passenger area and counts boardings. InstantiatePeople creates
 * totalPeople random prefabs per area at random points inside the area's rotated rectangle and
 * marks the first requiredPeople of each area as waiting. LoadPeople sends the waiting people of
 * one area to the car door; each boarding raises onPeopleLoaded, whose handler counts it, notifies
 * CarController, and raises onAllPeoplesLoaded once the area's required count is reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class PeopleManager : MonoBehaviour
{
    #region Events
    //Event used to trigger the event of loading all required people from a certain area
    public delegate void AllPeoplesLoaded();
    public static event AllPeoplesLoaded onAllPeoplesLoaded;
    public static void TriggerAllPeoplesLoadedEvent()
    {
        if (onAllPeoplesLoaded != null)
            onAllPeoplesLoaded();
    }

    //Event used to trigger the event of loading a peopple in the truck
    public delegate void PeopleLoaded(int area);
    public static event PeopleLoaded onPeopleLoaded;
    public static void TriggerPeopleLoadedEvent(int area)
    {
        if (onPeopleLoaded != null)
            onPeopleLoaded(area);
    }

    #endregion
    private List<PeopleController> allPeoples;
    private List<PeopleArea> peopleAreasProperties;
    private bool loadPeople;
    private int peopleLoaded;

    void Start()
    {
        peopleLoaded = 0;
        onPeopleLoaded += HandleonPeopleLoaded;
    }
    internal void InstantiatePeople(List<PeopleArea> peopleAreas)
    {
        peopleAreasProperties = peopleAreas;
        allPeoples = new List<PeopleController>();
        for (int i = 0; i < peopleAreas.Count; i++) //throught all peopleAreas
        {
            for(int j = 0; j < peopleAreas[i].totalPeople; j++)
            {
                //Instantiate the next person;
                GameObject newPeople = Instantiate(Resources.Load<GameObject>("Peoples/People" + Random.Range(1,13)));
                float x = Random.Range(-peopleAreas[i].position.scale.x / 2f, peopleAreas[i].position.scale.x / 2f);
                float z = Random.Range(-peopleAreas[i].position.scale.z / 2f, peopleAreas[i].position.scale.z / 2f);
                Vector3 pos = RotatePointAroundPivot(new Vector3(x, 0f, z) + peopleAreas[i].position.position, peopleAreas[i].position.position, peopleAreas[i].position.rotation);
                newPeople.transform.position = pos;

                PeopleController pc = newPeople.GetComponent<PeopleController>();

                allPeoples.Add(pc);
                pc.SetAreaProperties(peopleAreas[i].position.position, peopleAreas[i].position.rotation, peopleAreas[i].position.scale);

                // j counts from 0, so with requiredPeople 3 the first three spawned (j = 0, 1, 2)
                // wait; requiredPeople above totalPeople makes all of them wait.
                if (j < peopleAreas[i].requiredPeople)
                {
                    pc.WaitsForTheBus(i);
                    newPeople.name = "Waits";
                }
            }
        }
    }

    Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot;
        dir = Quaternion.Euler(angles) * dir;
        point = dir + pivot;
        return point;
    }

    internal void LoadPeople(int area)
    { 
        loadPeople = true;
        for(int i = 0; i < allPeoples.Count; i++)
        {
            // The door position is read at call time and stored once per person, so walkers do not
            // follow the door if the car moves afterwards.
            allPeoples[i].SetCarDestination(area, LevelManager.Instance.GetCarDoorPosition().position);
        }
    }

    void HandleonPeopleLoaded(int area)
    {
        //loaded peoples
        peopleLoaded++;
        CarController.TriggerPeopleLoadedEvent();

        // One counter serves all areas, measured against this area's requiredPeople and reset on
        // reaching it; with requiredPeople 2 the event fires on the second boarding.
        if (peopleLoaded == peopleAreasProperties[area].requiredPeople)
        {
            TriggerAllPeoplesLoadedEvent();
            peopleLoaded = 0;
        }
    }

    void OnDestroy()
    {
        onPeopleLoaded -= HandleonPeopleLoaded;
    }
}
