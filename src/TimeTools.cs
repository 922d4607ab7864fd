using System;

public static class TimeTools
{
    /// <summary>
    /// Seconds from b to a (a - b): negative while b is still ahead of a.
    /// </summary>
    public static float GetBetweenSec(DateTime a, DateTime b)
    {
        return (float)(a - b).TotalSeconds;
    }

    /// <summary>
    /// Formats seconds as "mm:ss", two digits each.
    /// </summary>
    public static string FormatTwoTime(int seconds)
    {
        return $"{seconds / 60:D2}:{seconds % 60:D2}";
    }
}
