/*
 * Groups the garage texts for a car's name, tier, delivery status and stat rows.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]


public class CarDisplayInfo
{
	public Text carNameText;
	public Text carTierText;
	public Text deliveryText;
	public Text deliveryTimeText;

	public Text deliveryNowPriceText;



	public ProperyFields[] propertyFields;
}
