using UnityEngine;

/// <summary>
/// Outcome Purchaser reports for a purchase.
/// </summary>
public enum PurchaseStatus
{
    Success,
    Fail
}
