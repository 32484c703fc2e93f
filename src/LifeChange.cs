/*
 * Callback signature passing two float percentages, for life and shield.
 */
using UnityEngine;

public delegate void LifeChange(float lifePercent, float shieldPercent);
