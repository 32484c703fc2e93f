/*
 * Five day states, valued 0 to 4 in declaration order.
 */
using UnityEngine;

public enum DayType {
    PassedDay,
    CurrentDayCanOpened,
    CurrentDayWait,
    NextDay,
    CurrentDayComplete
}
