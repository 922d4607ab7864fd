/*
 * Insets this UI rectangle once at start by the safe-area margins the platform reports, so its
 * content stays inside the safe region.
 */
using UnityEngine;

public class FitSafeArea : MonoBehaviour
{

    struct SafeArea
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }


    RectTransform _selfRect;

    void Start()
    {
        _selfRect = GetComponent<RectTransform>();
        //获取安全边距
        var safeArea = lygame.LyGames.getSafeInsets();
        //计算界面偏移
        _selfRect.offsetMax -= new Vector2(safeArea.right, safeArea.top);
        // offsetMin is the lower-left corner, so left and bottom push it inward.
        _selfRect.offsetMin += new Vector2(safeArea.left, safeArea.bottom);
    }

}
