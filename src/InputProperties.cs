/*
 * Holds one frame of driving input; producers keep both percents within -1 to 1.
 */
using UnityEngine;

public class InputProperties
{
    public float accelerationPercent;
    public float steerPercent;
    public bool brake;

    public InputProperties()
    {

    }
}
