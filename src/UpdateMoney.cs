using UnityEngine;

/// <summary>
/// Raised when the money shown on screen must be read again.
/// </summary>
public delegate void UpdateMoney();
