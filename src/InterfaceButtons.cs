/*
 * Eight on-screen control identifiers, valued 0 to 7 in declaration order.
 */
using UnityEngine;

public enum InterfaceButtons
{
    Accelerate,
    Brake, 
    TurnLeft, 
    TurnRight,
    Reverse,
    InterfaceSteeringWheel,
    Menu,
    Rotate
}
