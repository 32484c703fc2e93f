/*
 * Interface names; GameStatusTracker turns MapInterface into its string name with ToString.
 */
using UnityEngine;

public enum GUIInterfaceNames
{
    InGameInterface,
    GarageInterface,
    PremiumGarageInterface,
    MapInterface
}
