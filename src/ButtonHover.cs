/*
 * Same shape as ButtonDown: a GameObject plus an int id, no result.
 */
using UnityEngine;

public delegate void ButtonHover(GameObject button, int id);
