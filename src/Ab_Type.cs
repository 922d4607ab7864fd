/// <summary>
/// Enumeration of three values, YiBan, TeShu_1 and TeShu_2, numbered 0 to 2; YLZJ_AbsorbableCol
/// keeps one in ab_Type.
/// </summary>
public enum Ab_Type
{
    YiBan, TeShu_1, TeShu_2
}
