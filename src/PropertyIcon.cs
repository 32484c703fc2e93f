/*
 * Maps a car property icon type to the sprite shown for it.
 */
using UnityEngine;

[System.Serializable]
public class PropertyIcon {
	public CarPropertyIcon iconType;
	public Sprite iconSprite;
}
