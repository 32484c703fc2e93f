using UnityEngine;

/// <summary>
/// Sounds the game plays; AllSounds.testSound holds the clip name of each at its int value.
/// </summary>
public enum SoundNames
{
    ButtonOk,
    ButtonBack,
    ButtonLocked,
    ButtonPlay,
    MenuMusic,
    InGameMusic,
    LevelFailed,
    LevelComplete,
    Engine,
    Horn,
    Reverse,
    AirPressure,
    Impact,
    StartEngine,
    GearShift,
    Airplane
}
