/*
 * Offers a revive after the player fails. It shows the coins, runs a 10 second real-time
 * countdown, and offers a revive through a rewarded ad. When the countdown reaches 0, or close or
 * no-revive is pressed, this panel hides and the fail panel opens. A rewarded ad instead resumes
 * play: it re-enables the joystick, calls DesEnemy on each enemy, shows the game panel and revives
 * the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_RevivePanel : MonoBehaviour
{
    public Button btnRevive;

    public Button btnNoRevive;
    public Button btnClose;

    public Text txtCoin;

    public Text txtJiShi;


    public Transform imgQuan;

    YLZJ_GameData data;
    private void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        txtCoin.text = $"{data.coinsCount}";

        // Reset on every enable, so each revive offer starts from 10.
        time = 10;
        StartCoroutine("JiShi");

        if (lygame.LyAds.isAdReady(Singleton<Const>.Instance.AdList[3]))
        {
            btnRevive.gameObject.SetActive(true);
        }
        else
        {
            btnRevive.gameObject.SetActive(false);
        }

        // Close and no-revive share one handler, so both lead to the fail panel.
        btnClose.onClick.RemoveListener(BtnNoReviveClick);
        btnClose.onClick.AddListener(BtnNoReviveClick);
        btnNoRevive.onClick.RemoveListener(BtnNoReviveClick);
        btnNoRevive.onClick.AddListener(BtnNoReviveClick);
        btnRevive.onClick.RemoveListener(BtnReviveClick);
        btnRevive.onClick.AddListener(BtnReviveClick);



    }

    int time = 10;


    void BtnNoReviveClick()
    {
        this.gameObject.SetActive(false);
        MonoSingleton<YLZJ_GamePanelCol>.Instance.FailPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ticks once per real-time second. Example: from 10 the text reads 10, then 9 after one
    /// second, and after ten seconds reads 0 and the fail path runs.
    /// </summary>
    IEnumerator JiShi()
    {
        txtJiShi.text = $"{time}";

        while (time >= 0)
        {
            yield return new WaitForSecondsRealtime(1f);

            time--;

            txtJiShi.text = $"{time}";
            if (time == 0)
            {
                StopCoroutine("JiShi");
                BtnNoReviveClick();
            }
        }
    }

    void BtnReviveClick()
    {
        AudioManager.Instance.PlaySound(20);
        // The countdown waits while the ad shows, and goes on from where it was if the ad ends
        // without a reward.
        StopCoroutine("JiShi");

        lygame.OpenAdResultCallback resultCallback = delegate (bool isSucces)
        {
        };

        lygame.OnAdCloseCallback closeCallback = delegate (bool isReward)
        {
            if (isReward)
            {
                this.gameObject.SetActive(false);
                MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying = true;

                MonoSingleton<YLZJ_GameCol>.Instance.player.GetComponent<YLZJ_PlayerCol>()._etcJoystick.activated = true;
                foreach (GameObject item in MonoSingleton<YLZJ_GameCol>.Instance.Enemys)
                {
                    item.GetComponent<YLZJ_EnemyCol>().DesEnemy();
                }

                MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(true);
                MonoSingleton<YLZJ_GameCol>.Instance.player.GetComponent<YLZJ_PlayerCol>().Revive();
            }
            else
            {
                StartCoroutine("JiShi");
            }
        };

        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[3], resultCallback, closeCallback);

    }


    private void Update()
    {
        // Turns the ring by 2.5 degrees each frame about the world axis, so its speed follows the
        // frame rate and it keeps turning while game time is frozen.
        imgQuan.Rotate(Vector3.back * 2.5f, Space.World);
    }
}
