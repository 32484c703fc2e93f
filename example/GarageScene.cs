// The host's part: what the Garage and Garage_Premium scenes hold (the map is shown in the Garage scene too).
using UnityEngine;

public static class GarageScene
{
	public static void Build(bool premium)
	{
	}
}
