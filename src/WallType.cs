/// <summary>
/// Enumeration of two values, HOR and VER, numbered 0 and 1.
/// </summary>
public enum WallType
{
    HOR, VER
}
