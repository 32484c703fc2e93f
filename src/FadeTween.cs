/*
 * Two fade directions; FadeTo is 0, the default value.
 */
using UnityEngine;

public enum FadeTween
{
    FadeTo,
    FadeFrom
}
