/*
 * Pairs one InputOptions value with an array of GameObjects, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct InputOptionInterfaceProp
{
    public InputOptions inputType;
    public GameObject[] objectToActivate;
}
