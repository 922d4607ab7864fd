/// <summary>
/// Members number 0, 1, 2 in order, so reordering them changes their int values.
/// </summary>
public enum Zhou
{
    x, y, z
}
