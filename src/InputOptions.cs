/*
 * Seven control schemes; WheelLeft (1) is the default a fresh SavedProperties picks.
 */
using UnityEngine;

public enum InputOptions
{
    Keyboard,
    WheelLeft,
    WheelRight,
    ArrowsLeft,
    ArrowsRight,
    TiltLeft,
    TiltRight
}
