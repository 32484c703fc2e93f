/*
 * Reports the truck entering and leaving this trigger to LevelManager: an airplane trigger raises
 * the planes event with false on entry and true on exit, otherwise the sound event for this type
 * is raised with true on entry and false on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundTrigger : MonoBehaviour {

    public SoundTriggerType type;
    [SerializeField]
    private bool airplaneTrigger;

    List<Collider> allColliders = new List<Collider>();

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Truck"))
        {
            if (airplaneTrigger)
            {
                LevelManager.TriggerPlanesTriggerEvent(false);
            }
            else
            {
                LevelManager.TriggerSoundTriggerEvent(type, true);
            }
            
            allColliders.Add(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Truck")) return;
        allColliders.Remove(other);

        if (airplaneTrigger)
        {
            LevelManager.TriggerPlanesTriggerEvent(true);
        }
        else
        {
            LevelManager.TriggerSoundTriggerEvent(type, false);
        }
    }
}
