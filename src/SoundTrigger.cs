using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tells LevelManager when the truck enters or leaves this zone, either as a plane trigger or as a
/// sound of a given type.
/// </summary>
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

    /// <summary>
    /// Unlike enter, exit does not check the Truck layer, so any collider leaving fires the event.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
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
