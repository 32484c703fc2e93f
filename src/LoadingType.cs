/*
 * Four loading target kinds; None is 0, the default.
 */
using UnityEngine;

public enum LoadingType
{
    None,
    Scene,
    Interface,
    Popup
}
