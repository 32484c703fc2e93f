/*
 * Three circuit identifiers, valued 0 to 2 in declaration order.
 */
using UnityEngine;

public enum Circuits
{
    Circuit1,
    Circuit2,
    Circuit3
}
