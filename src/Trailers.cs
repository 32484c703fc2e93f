using UnityEngine;

/// <summary>
/// Trailer a level hitches to the car; the name is the prefab under Resources/Cars.
/// </summary>
public enum Trailers
{
    None,
    BaggageTrailer
}
