/*
 * Callback signature taking no arguments and returning nothing.
 */
using UnityEngine;

public delegate void BeginScreenTouch();
