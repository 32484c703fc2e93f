/*
 * Callback signature with no arguments and no result.
 */
using UnityEngine;

public delegate void NegativeTransitionDone();
