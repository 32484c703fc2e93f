/*
 * Links a category tab's image to its selected and unselected sprites.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CategoryButtonProperties 
{
	public CarCategories category;
	public Image categoryButtonImage;
	public Sprite selectSprite;
	public Sprite unselectSprite;
}
