/// <summary>
/// Enumeration of three values, newPeopleRed, xjRed and xyRed, numbered 0 to 2.
/// </summary>
public enum RedTypes
{
    newPeopleRed, xjRed, xyRed
}
