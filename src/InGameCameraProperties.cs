/*
 * Camera asset with height, distance, rotation and follow speed floats, created via
 * Properties/CameraSettings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CarCamera", menuName = "Properties/CameraSettings", order = 2)]
public class InGameCameraProperties : ScriptableObject
{
	public float height;
	public float distance;
	public float rotation;
	public float followSpeed;
}
