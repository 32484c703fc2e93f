using UnityEngine;

/// <summary>
/// Zones of a level that start or stop one of LevelManager's special sounds.
/// </summary>
public enum SoundTriggerType
{
    Airplane
}
