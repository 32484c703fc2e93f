/// <summary>
/// Four corner choices, valued 0 to 3 in declaration order.
/// </summary>
public enum AlignPosition
{
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}
