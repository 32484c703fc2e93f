/*
 * Level progress states passed to ICustomAnalytics progression events.
 */
using UnityEngine;

public enum LevelStatus {
	Start,
	Complete,
	Fail
}
