/*
 * Pairs a car category with camera anchor transforms, one per car tier.
 */
using UnityEngine;

[System.Serializable]
public class CameraPositions 
{
	public CarCategories category;
	public Transform[] points;
}
