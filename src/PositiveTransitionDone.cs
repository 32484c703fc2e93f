using UnityEngine;

/// <summary>
/// Raised when the loading overlay covers the screen.
/// </summary>
public delegate void PositiveTransitionDone();
