/*
 * Callback signature taking a GameObject and an int id, returning nothing.
 */
using UnityEngine;

public delegate void ButtonDown(GameObject button, int id);
