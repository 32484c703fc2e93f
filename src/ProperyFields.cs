/*
 * Groups the name, value and icon widgets of one car stat row.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ProperyFields 
{
	public Text propertyName;
	public Text propertyValue;
	public Image propertyIcon;
}
