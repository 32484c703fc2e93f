/*
 * Callback signature taking only the GameObject, with no id and no result.
 */
using UnityEngine;

public delegate void ButtonHoverExit(GameObject button);
