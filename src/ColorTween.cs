/*
 * Two color tween directions; ColorTo is 0, the default.
 */
using UnityEngine;

public enum ColorTween
{
    ColorTo,
    ColorFrom
}
