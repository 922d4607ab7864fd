/*
 * Runs one bag cell of a skin panel from the saved data held by YLZJ_DataManager. UpdataItem sets
 * the frame sprite by whether data.packID matches index. For unowned bags it tints the icon, shows
 * or hides child 1, and shows a countdown badge while the bag's time limit runs. BtnClick selects
 * an owned or still-limited bag, saves, and refreshes the YLZJ_PackPanelCol two parents up;
 * otherwise it shows a toast. TxtJiShi redraws the countdown every real second and refreshes the
 * panel once time runs out.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackItemCol : MonoBehaviour
{
    /// <summary>
    /// This indexes PackSkinList and PackLimitTimeList and becomes data.packID on selection, so it
    /// must be in range for both lists.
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
        // Child order matters here: child 2 is the countdown badge and its child 1 is the text;
        // child 0 is the tinted icon.
        imgJiShi = transform.GetChild(2);
        txtJiShi = transform.GetChild(2).GetChild(1);
    }
    public void UpdataItem()
    {
        if (data.packID == index)
        {
            transform.GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_Choose");
            transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.GetChild(1).gameObject.SetActive(false);
            if (data.PackSkinList[index])
            {
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // A negative GetBetweenSec(now, limit) is read here as the time limit not yet
                // reached. A stored string that DateTime.Parse cannot read throws.
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
                {
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PackLimitTimeList[index]), DateTime.Now));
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
            if (data.PackSkinList[index])
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                transform.GetChild(1).gameObject.SetActive(false);
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // The black tint and child 1 mark an unowned bag. If the time limit is still
                // running, both are reverted and only the badge shows.
                transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                transform.GetChild(1).gameObject.SetActive(true);
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
                {
                    transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    transform.GetChild(1).gameObject.SetActive(false);
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PackLimitTimeList[index]), DateTime.Now));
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
        // Clicking the bag that is already selected does nothing beyond the sound.
        if (data.packID != index)
        {
            if (data.PackSkinList[index])
            {
                data.packID = index;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                transform.parent.parent.GetComponent<YLZJ_PackPanelCol>().UpdateInfo();
            }
            else
            {
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
                {
                    data.packID = index;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                    transform.parent.parent.GetComponent<YLZJ_PackPanelCol>().UpdateInfo();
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
        // WaitForSecondsRealtime keeps this ticking even if Time.timeScale is 0.
        while (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
        {
            yield return new WaitForSecondsRealtime(1);
            txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PackLimitTimeList[index]), DateTime.Now));
            if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) >= 0)
            {
                // When the limit expires on the selected bag, selection drops to bag 0 and is
                // saved. The panel is refreshed either way.
                if (data.packID == index)
                {
                    data.packID = 0;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                }
                transform.parent.parent.GetComponent<YLZJ_PackPanelCol>().UpdateInfo();
                StopCoroutine("TxtJiShi");
            }
        }
    }

}
