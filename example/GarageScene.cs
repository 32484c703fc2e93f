// The host's part: what the Garage and Garage_Premium scenes hold (the map is shown in the Garage scene too).
using UnityEngine;

public static class GarageScene
{
	/// <summary>The garage camera and, for each car on show, the pose the camera takes to look at it: the four first categories, or the premium ones.</summary>
	public static void Build(bool premium)
	{
		GarageUtilItems items = new GameObject("GarageUtilItems").AddComponent<GarageUtilItems>();
		items.cameraObject = new GameObject("GarageCamera");
		items.cameraObject.AddComponent<Camera>();
		items.cameraObject.transform.SetParent(items.transform, false);
		int first = premium ? (int)CarCategories.Ambulance : 0;
		GameStatusTracker catalogue = new GameStatusTracker();
		items.cameraPositions = new CameraPositions[4];
		for (int c = 0; c < 4; c++)
		{
			CarCategories category = (CarCategories)(first + c);
			int cars = catalogue.GetCategoryProperties((int)category).Length;
			items.cameraPositions[c] = new CameraPositions { category = category, points = new Transform[cars] };
			for (int t = 0; t < cars; t++)
			{
				Transform point = new GameObject(category + "_" + (t + 1)).transform;
				point.SetParent(items.transform, false);
				point.localPosition = new Vector3(t * 12f, 3f, c * 20f - 8f);
				point.localEulerAngles = new Vector3(15f, 0, 0);
				items.cameraPositions[c].points[t] = point;
			}
		}
	}
}
