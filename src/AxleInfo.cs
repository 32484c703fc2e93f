/*
 * Inspector-editable data for one axle: two wheel colliders, their visuals, and drive and steer
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class AxleInfo {
	public WheelCollider leftWheel;
	public WheelCollider rightWheel;
	public Transform leftWheelGraphic;
	public Transform rightWheelGraphic;
	public bool motor;
	public bool steering;
}
