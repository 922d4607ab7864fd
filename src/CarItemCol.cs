/*
 * Runs one car cell of a skin panel from the saved game data shared through YLZJ_DataManager.
 * UpdataItem picks the frame sprite by whether this car is selected. For unowned cars it also
 * tints the icon, toggles child 2 and shows a countdown badge while the car's time limit is
 * running. BtnClick selects the car if it is owned or still within its limit, saves, and asks the
 * YLZJ_CarPanelCol two levels up to refresh; otherwise it shows a toast. TxtJiShi updates the
 * countdown each real second and refreshes the panel once the limit passes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarItemCol : MonoBehaviour
{
    /// <summary>
    /// This is the position of this car in CarSkinList and CarLimitTimeList, and the value stored
    /// in data.carID when it is selected, so it must be valid for both lists.
    /// </summary>
    public int index;
    YLZJ_GameData data;
    Button btn;
    Transform imgJiShi;
    Transform txtJiShi;
    private void Awake()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btn = GetComponent<Button>();
        btn.onClick.AddListener(BtnClick);
        // This relies on prefab child order: child 3 is the countdown badge and its child 1 holds
        // the text.
        imgJiShi = transform.GetChild(3);
        txtJiShi = transform.GetChild(3).GetChild(1);
    }
    public void UpdataItem()
    {
        if (data.carID == index)
        {
            GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_Choose");
            transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.GetChild(2).gameObject.SetActive(false);
            if (data.CarSkinList[index])
            {
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // This class treats a negative GetBetweenSec(now, limit) as a limit still running.
                // DateTime.Parse throws if the stored string cannot be parsed.
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
                {
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.CarLimitTimeList[index]), DateTime.Now));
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
            GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_NoChoose");
            if (data.CarSkinList[index])
            {
                transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                transform.GetChild(2).gameObject.SetActive(false);
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // Unowned cars start tinted black with child 2 shown. An unexpired limit below
                // undoes both, so a car on a time limit looks owned apart from its badge.
                transform.GetChild(1).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                transform.GetChild(2).gameObject.SetActive(true);
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
                {
                    transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    transform.GetChild(2).gameObject.SetActive(false);
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.CarLimitTimeList[index]), DateTime.Now));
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
        // Clicking the car that is already selected only plays the sound.
        if (data.carID != index)
        {
            if (data.CarSkinList[index])
            {
                data.carID = index;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                transform.parent.parent.GetComponent<YLZJ_CarPanelCol>().UpdateInfo();
            }
            else
            {

                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
                {
                    data.carID = index;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                    transform.parent.parent.GetComponent<YLZJ_CarPanelCol>().UpdateInfo();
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
        // The waits use real time, so the countdown keeps ticking while Time.timeScale is 0.
        while (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
        {
            yield return new WaitForSecondsRealtime(1);
            txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.CarLimitTimeList[index]), DateTime.Now));
            if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) >= 0)
            {
                // If the expired car was the selection, the choice falls back to car 0 and is
                // saved before the panel is told to refresh.
                if (data.carID == index)
                {
                    data.carID = 0;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                }
                transform.parent.parent.GetComponent<YLZJ_CarPanelCol>().UpdateInfo();
                StopCoroutine("TxtJiShi");
            }
        }
    }
}
