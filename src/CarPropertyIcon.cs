/*
 * Icon kinds for a displayed car property; None is 0, the default.
 */
using UnityEngine;

public enum CarPropertyIcon
{
    None,
    Tons,
    Coins,
    Persons
}
