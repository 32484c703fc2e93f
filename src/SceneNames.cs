using UnityEngine;

/// <summary>
/// Scene names are used as strings through ToString.
/// </summary>
public enum SceneNames
{
    Garage,
    Garage_Premium,
    InGame
}
