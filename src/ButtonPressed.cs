/*
 * Callback signature taking a GameObject and a Vector2 position, returning nothing.
 */
using UnityEngine;

public delegate void ButtonPressed(GameObject button, Vector2 position);
