/*
 * Fills a map level button with its sprite, label and availability flag, and always hides its
 * selected highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapButton : MonoBehaviour {
	public GameObject selected;

	public Image bg;
	public Text level;
	public bool available;

	public void Initialize(Sprite _bg, string _level, bool _available)
	{
		bg.sprite = _bg;
		level.text = _level;
		available = _available;
		ChangeSelectonStatus (false);

	}

	public void ChangeSelectonStatus(bool status)
	{
		selected.SetActive (status);
	}
}
