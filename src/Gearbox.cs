/*
 * Asset of gear-change percentages and gear ratios, referenced from CarProperties engine sound
 * settings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Gearbox", menuName = "Properties/Gearbox", order = 3)]
public class Gearbox : ScriptableObject
{
	public float[] changeGearPercentage;
	public float[] gearRatio;
}
