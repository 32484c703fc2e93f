/*
 * Keeps a carried vehicle's wheels passive: on every physics step it clears motor and brake torque
 * on each axle and moves each wheel visual to the collider's position. It also times how long
 * wheels have been off the ground and sets a failed flag once that time passes two seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarOnTrailer : MonoBehaviour
{
    public List<AxleInfo> axleInfos;

    private Rigidbody carRigidBody;
    private WheelHit hit;
    private float actualTime;
    private bool levelFailed;
    private float timeForFail = 2;

    public void ApplyLocalPositionToVisuals (WheelCollider collider)
    {
        // The visual is taken to be the collider's first child; colliders without children are
        // skipped.
        if (collider.transform.childCount == 0) {
            return;
        }

        Transform visualWheel = collider.transform.GetChild(0);

        Vector3 position;
        Quaternion rotation;
        collider.GetWorldPose(out position, out rotation);

        // Only the position is copied; the visual keeps its own rotation.
        visualWheel.transform.position = position;
    }

    private void Start ()
    {
        carRigidBody = gameObject.GetComponent<Rigidbody>();
        Debug.Log(carRigidBody.centerOfMass.y);
    }

    private void FixedUpdate ()
    {
        foreach (AxleInfo axleInfo in axleInfos) {
            if (!levelFailed) {
                // The timer grows for each axle with either wheel off the ground and is never
                // reset, so short lifts add up and two lifted axles count double.
                if (!axleInfo.leftWheel.GetGroundHit(out hit) || !axleInfo.rightWheel.GetGroundHit(out hit)) {
                    actualTime += Time.deltaTime;
                    if (actualTime > timeForFail) {
                        Debug.Log("LevelFailed");
                        levelFailed = true;
                    }
                }
            }

            axleInfo.leftWheel.motorTorque = 0;
            axleInfo.rightWheel.motorTorque = 0;
            axleInfo.leftWheel.brakeTorque = 0;
            axleInfo.rightWheel.brakeTorque = 0;

            ApplyLocalPositionToVisuals(axleInfo.leftWheel);
            ApplyLocalPositionToVisuals(axleInfo.rightWheel);
        }
    }
}
