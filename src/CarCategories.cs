/*
 * Eight categories valued 0 to 7; GameStatusTracker uses these values as list and array indexes.
 */
using UnityEngine;

public enum CarCategories
{
    AirportBus,
    AirplaneTug,
    Taxi,
    Truck,
    Ambulance,
    BaggageTug,
    StairsTruck,
    FireTruck
}
