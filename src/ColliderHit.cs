/*
 * Tracks the colliders inside this trigger, adding them on enter and removing them on exit, and
 * reports the yaw of one of them. ParkingScript uses that yaw to judge parking.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColliderHit : MonoBehaviour 
{
    private bool isInTrigger;
    private List<Collider> allColliders = new List<Collider>();
    public float CheckCollisionStatus()
    {
        if(allColliders.Count > 0)
        {
            for (int i = 0; i < allColliders.Count; i++)
            {
                // A collider named "Body" takes priority. Otherwise the earliest one to enter is
                // used, and an empty list gives 0.
                if(allColliders[i].name == "Body")
				{
                    Debug.Log("AM BODY");
                    return allColliders[i].transform.eulerAngles.y;
                }
            }
            return allColliders[0].transform.eulerAngles.y;
        }
        else
        {
            return 0f;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        allColliders.Add(other);
    }

    void OnTriggerExit(Collider other)
    {
        allColliders.Remove(other);
    }
}
