/*
 * Runs one character cell of a skin panel from the saved data shared via YLZJ_DataManager.
 * UpdataItem chooses the frame sprite from whether data.playerID equals index. For characters not
 * owned, it also sets the icon tint, child 1 and a countdown badge while a time limit applies.
 * BtnClick selects the character if owned or within its limit, saves, and refreshes the
 * YLZJ_PlayerPanelCol two levels up; otherwise it shows a toast. TxtJiShi updates the countdown
 * once per real second and refreshes the panel when the limit ends.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerItemCol : MonoBehaviour
{
    /// <summary>
    /// This is the slot in PlayerSkinList and PlayerLimitTimeList, and the value written to
    /// data.playerID on selection, so both lists must cover it.
    /// </summary>
    public int index;
    YLZJ_GameData data;
    Button btn;
    Transform imgJiShi;
    Transform txtJiShi;
    private void Awake()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(BtnClick);
        // This depends on the prefab's child order: child 2 is the badge, its child 1 the
        // countdown text, and child 0 the icon tinted below.
        imgJiShi = transform.GetChild(2);
        txtJiShi = transform.GetChild(2).GetChild(1);
    }
    public void UpdataItem()
    {
        if (data.playerID == index)
        {
            transform.GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_Choose");
            transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.GetChild(1).gameObject.SetActive(false);
            if (data.PlayerSkinList[index])
            {
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // The code counts a negative GetBetweenSec(now, limit) as the time limit still in
                // force. Unparseable stored strings make DateTime.Parse throw.
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
                {
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PlayerLimitTimeList[index]), DateTime.Now));
                    StartCoroutine("TxtJiShi");
                }
                else
                {
                    imgJiShi.gameObject.SetActive(false);
                }
            }

        }
        else
        {
            transform.GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_NoChoose");
            if (data.PlayerSkinList[index])
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                transform.GetChild(1).gameObject.SetActive(false);
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // An unowned character is shown black with child 1 visible. A running time limit
                // switches both back so only the countdown badge distinguishes it.
                transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                transform.GetChild(1).gameObject.SetActive(true);
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
                {
                    transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    transform.GetChild(1).gameObject.SetActive(false);
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PlayerLimitTimeList[index]), DateTime.Now));
                    StartCoroutine("TxtJiShi");
                }
                else
                {
                    imgJiShi.gameObject.SetActive(false);
                }
            }

        }
    }

    void BtnClick()
    {

        AudioManager.Instance.PlaySound(20);
        // Pressing the character already selected only plays the sound.
        if (data.playerID != index)
        {
            if (data.PlayerSkinList[index])
            {
                data.playerID = index;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                transform.parent.parent.GetComponent<YLZJ_PlayerPanelCol>().UpdateInfo();
            }
            else
            {
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
                {
                    data.playerID = index;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                    transform.parent.parent.GetComponent<YLZJ_PlayerPanelCol>().UpdateInfo();
                }
                else
                {
                    print("暂未解锁");
                    lygame.LyGames.showToast("暂未解锁");
                }
            }
        }
    }

    IEnumerator TxtJiShi()
    {
        // Real-time waits let the countdown continue while Time.timeScale is 0.
        while (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
        {
            yield return new WaitForSecondsRealtime(1);
            txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PlayerLimitTimeList[index]), DateTime.Now));
            if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) >= 0)
            {
                // If the expired character was selected, selection resets to character 0 and is
                // saved. The panel is refreshed in both cases.
                if (data.playerID == index)
                {
                    data.playerID = 0;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                }
                transform.parent.parent.GetComponent<YLZJ_PlayerPanelCol>().UpdateInfo();
                StopCoroutine("TxtJiShi");
            }
        }
    }
}
