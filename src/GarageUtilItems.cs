/*
 * Holds the garage scene camera and looks up camera anchor sets by category, returning the first
 * matching entry or null.
 */
using UnityEngine;

public class GarageUtilItems : MonoBehaviour {

	public GameObject cameraObject;
	public CameraPositions[] cameraPositions;


	public CameraPositions GetCameraPositions(CarCategories cat){
		for (int i = 0; i < cameraPositions.Length; i++) {
			if(cat == cameraPositions[i].category)
				return cameraPositions[i];
		}
		return null;
	}
}
