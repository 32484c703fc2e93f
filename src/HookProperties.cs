/*
 * Asset holding a single Vector3 anchor, created via Properties/HookLocation.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CarHook", menuName = "Properties/HookLocation", order = 2)]
public class HookProperties : ScriptableObject
{
	public Vector3 anchor;
}
