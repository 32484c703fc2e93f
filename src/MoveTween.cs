/*
 * Seven tween kinds valued 0 to 6 in declaration order; RotateBy is 6.
 */
using UnityEngine;

public enum MoveTween
{
    MoveTo,
    ScaleTo,
    MoveFrom,
    ScaleFrom, 
    RotateTo,
    RotateFrom,
    RotateBy
}
