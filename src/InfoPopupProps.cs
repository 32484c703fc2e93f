/*
 * Groups a popup object with its reward, vehicle type and info texts.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class InfoPopupProps 
{
	public GameObject popup;
	public Text rewardText;
	public Text vehicleTypeText;
	public Text infoText;
}
