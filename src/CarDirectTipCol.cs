/*
 * Keeps a UI arrow pointed from screen centre toward the car's position relative to the player on
 * the ground plane. Update recomputes the arrow's anchored position every frame, using player and
 * car references taken from YLZJ_GameCol on enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarDirectTipCol : MonoBehaviour
{
    public GameObject player;
    public GameObject other;

    private void OnEnable()
    {
        // These are refreshed on every enable, so SetOthersAt follows whichever player and car
        // position the controller holds at that moment.
        player = MonoSingleton<YLZJ_GameCol>.Instance.player;
        other = MonoSingleton<YLZJ_GameCol>.Instance.CarPos.gameObject;
    }
    IEnumerator SetAt()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.2f);
            SetOthersAt();
        }
    }

    // Update is called once per frame
    void Update()
    {

        SetOthersAt();


    }

    void SetOthersAt()
    {
        Vector3 normal = new Vector3(other.transform.position.x, 0, other.transform.position.z) - new Vector3(player.transform.position.x, 0, player.transform.position.z);

        // World z becomes screen y. For example, a car 3 units ahead and 4 to the right gives (4,
        // 3, 0).
        normal = new Vector3(normal.x, normal.z, 0);            //三维变二维
                                                                //设置箭头到屏幕边缘的距离
        normal = normal.normalized * ((Screen.width) > Screen.height ? (Screen.width - 10) : (Screen.height - 10));
        // Example: on a 1080×1920 screen, direction (0.8, 0.6) is scaled by 1910 to (1528, 1146),
        // then clamped to (490, 1120).
        normal.x = Mathf.Clamp(normal.x, -490f, 490f);

        normal.y = Mathf.Clamp(normal.y, -920f, 1120f);
        GetComponent<RectTransform>().anchoredPosition3D = normal;
    }

    private void OnDisable()
    {
        StopCoroutine("SetAt");
    }


}
