/*
 * Callback signature taking only a GameObject and returning nothing.
 */
using UnityEngine;

public delegate void ButtonUp(GameObject button);
