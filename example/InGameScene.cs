// The host's part: what the InGame scene holds.
using UnityEngine;

public static class InGameScene
{
	public static void Build()
	{
	}
}
