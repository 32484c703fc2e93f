using UnityEngine;

/// <summary>
/// How a car stands in a parking space.
/// </summary>
public enum ParkingResult
{
    Outside,
    OnParking,
    Correct,
    WrongWay
}
