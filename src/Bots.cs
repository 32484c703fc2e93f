/*
 * Two members: Bot1 is 0 and Bot2 is 1.
 */
using UnityEngine;

public enum Bots
{
    Bot1,
    Bot2
}
