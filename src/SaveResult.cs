using UnityEngine;

/// <summary>
/// Outcome a save or load reports to its callback.
/// </summary>
public enum SaveResult
{
    Success,
    Error
}
