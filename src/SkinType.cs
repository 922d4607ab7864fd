/// <summary>
/// Enumeration of three values, car, pack and player, numbered 0 to 2.
/// </summary>
public enum SkinType
{
    car, pack, player
}
