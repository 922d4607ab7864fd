using UnityEngine;

/// <summary>
/// An item the player pulls into the bag; isBeUsed marks it as taken.
/// </summary>
public class YLZJ_AbsorbableCol : MonoBehaviour
{
    public bool isBeUsed;
    public Ab_Type ab_Type;
    public int Score = 1;

    /// <summary>
    /// Turns the item yellow so the last few stand out.
    /// </summary>
    public void OpenHighLight()
    {
        GetComponentInChildren<Renderer>().material.color = Color.yellow;
    }
}
