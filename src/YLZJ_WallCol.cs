/*
 * On start, slides the wall over half a second: HOR walls tween to world y −10, and all other
 * types tween to world x 10.
 */
using DG.Tweening;
using UnityEngine;

public class YLZJ_WallCol : MonoBehaviour
{
    public WallType wallType;

    private void Start()
    {
        if (wallType == WallType.HOR)
        {
            transform.DOMoveY(-10,.5f);
        }
        else
        {
            transform.DOMoveX(10, .5f);
        }
    }
    private void Update()
    {

    }
}
