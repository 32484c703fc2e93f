/*
 * Order matters: GameStatusTracker.GetFirstLockedCar steps to the next tier by adding one.
 */
using UnityEngine;

public enum CarUpgrades
{
    NotAvailable,
    Upgrade1,
    Upgrade2,
    Upgrade3
}
