/*
 * Runs the level-complete screen. On enable it raises and saves the level counter, then shows the
 * coins, the score just earned and the star count, and animates the progress bar up by 12 points.
 * The bar value lives in the shared saved data. When it reaches 100 the unlock panel opens; that
 * panel resets the value to 0 and calls GetEnd when it closes, so this bar is redrawn. Each button
 * credits the level score to coins (three times over after a rewarded ad), saves, and moves on to
 * the main menu or the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PassPanel : MonoBehaviour
{

    public Button btnBack;
    public Button btnSanBei;
    public Button btnNextLv;

    public Text txtCoin;

    public Text txtAddCoin;

    public Text txtSld;

    public Image imgSld;

    public GameObject PassUnlockPanel;

    public GameObject star2;
    public GameObject star3;


    public GameObject ShiYongPanel;



    YLZJ_GameData data;
    private void OnEnable()
    {
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2]);
        AudioManager.Instance.PlaySound(11);
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // The counter is raised as soon as the panel shows, before any button is pressed, so the
        // even-level check in AddSld sees the new level number.
        data.currentLv += 1;

        Singleton<YLZJ_DataManager>.Instance.SaveByJson();

        if (data.currentSld >= 100)
        {
            txtSld.text = $"{data.currentSld}%";
        }
        else
        {
            txtSld.text = $"{data.currentSld}%";
        }

        // fillAmount takes 0..1, so a value of 36 fills the bar to 0.36.
        imgSld.fillAmount = data.currentSld / 100f;

        txtCoin.text = $"{data.coinsCount}";

        // Removing before adding stops the handler from piling up, since OnEnable runs every time
        // the panel reopens.
        btnBack.onClick.RemoveListener(BtnBackClick);
        btnBack.onClick.AddListener(BtnBackClick);

        //三倍领取广告
        if (lygame.LyAds.isAdReady(Singleton<Const>.Instance.AdList[6]))
        {
            btnSanBei.gameObject.SetActive(true);

            btnSanBei.onClick.RemoveListener(BtnSanBeiClick);
            btnSanBei.onClick.AddListener(BtnSanBeiClick);
        }
        else
        {
            btnSanBei.gameObject.SetActive(false);
        }


        btnNextLv.onClick.RemoveListener(BtnNextLvClick);
        btnNextLv.onClick.AddListener(BtnNextLvClick);

        // Only displayed here; the buttons add this score to coins later.
        txtAddCoin.text = "+" + MonoSingleton<YLZJ_GameCol>.Instance.CurrentScore;


        //做经验升级界面
        StartCoroutine("AddSld");


        // Any star count other than 2 or 3 hides both extra stars.
        if (MonoSingleton<YLZJ_GamePanelCol>.Instance.StarNum == 2)
        {
            star2.SetActive(true);
            star3.SetActive(false);
        }
        else if (MonoSingleton<YLZJ_GamePanelCol>.Instance.StarNum == 3)
        {
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else
        {
            star2.SetActive(false);
            star3.SetActive(false);
        }


    }


    /// <summary>
    /// Saves the new bar value first, then moves the displayed number up from the old value by one
    /// point every 0.03 s of real time, so the animation still runs while game time is frozen.
    /// Example: from 95 the saved value becomes 107 and is capped to 100; the display counts 96 to
    /// 100 and holds at 100 for the remaining steps. After that, a full bar opens the unlock panel.
    /// Otherwise, on an even level, the trial skin panel opens if its check passes and its ad is
    /// ready.
    /// </summary>
    IEnumerator AddSld()
    {
        int shownSld = data.currentSld;
        data.currentSld += 12;
        if (data.currentSld >= 100)
        {
            data.currentSld = 100;


        }
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        for (int i = 0; i < 12; i++)
        {
            shownSld += 1;
            if (shownSld >= 100)
            {
                shownSld = 100;

            }
            txtSld.text = $"{shownSld}%";
            imgSld.fillAmount = shownSld / 100f;
            yield return new WaitForSecondsRealtime(0.03f);
        }
        if (data.currentSld >= 100)
        {
            PassUnlockPanel.SetActive(true);
        }
        else if (data.currentLv % 2 == 0 &&  ShiYongPanel.GetComponent<YLZJ_ShiYongSkinPanelCol>().ChackSkin()&& lygame.LyAds.isAdReady(Singleton<Const>.Instance.AdList[5]))
        {
            ShiYongPanel.gameObject.SetActive(true);
        }

        // Checked separately from the branches above, so the red packet can appear alongside
        // either panel.
        if (data.isOpenRedPacket && lygame.LyAds.isAdReady("hongbao_game"))
        {
            RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xjRed, null);
        }
    }

    /// <summary>
    /// Redraws only the text and fill, one point per frame, and leaves the saved data alone.
    /// </summary>
    IEnumerator JianSld()
    {
        int shownSld = 100;
        for (int i = 0; i < 100; i++)
        {
            shownSld -= 1;
            txtSld.text = $"{shownSld}%";
            imgSld.fillAmount = shownSld / 100f;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Called when the unlock panel closes. The coin text is refreshed because that panel may have
    /// added coins. The bar is drawn at the saved value it reset to 0, but JianSld then runs at
    /// once up to its first yield and overwrites it with 99, counting down to 0.
    /// </summary>
    public void GetEnd()
    {
        txtCoin.text = $"{data.coinsCount}";
        txtSld.text = $"{data.currentSld}%";
        imgSld.fillAmount = data.currentSld / 100f;

        StartCoroutine("JianSld");
    }


    void BtnBackClick()
    {
        AudioManager.Instance.PlaySound(20);
        // Coins are credited only when a button is pressed; the level counter was already saved in
        // OnEnable.
        data.coinsCount += MonoSingleton<YLZJ_GameCol>.Instance.CurrentScore;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();


        this.gameObject.SetActive(false);
        MonoSingleton<YLZJ_GameCol>.Instance.BackMain();
    }
    void BtnSanBeiClick()
    {
        AudioManager.Instance.PlaySound(20);

        // The open-result callback does nothing; the outcome is handled only when the ad closes.
        lygame.OpenAdResultCallback resultCallback = delegate (bool isSucces)
        {
        };

        lygame.OnAdCloseCallback closeCallback = delegate (bool isReward)
        {
            // Without a reward nothing changes and the panel stays open, so another button can
            // still be chosen.
            if (isReward)
            {
                this.gameObject.SetActive(false);
                // Example: a score of 40 adds 120 coins instead of 40.
                data.coinsCount += MonoSingleton<YLZJ_GameCol>.Instance.CurrentScore * 3;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                MonoSingleton<YLZJ_GameCol>.Instance.NextLv();
            }
        };

        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[6], resultCallback, closeCallback);

    }
    void BtnNextLvClick()
    {
        AudioManager.Instance.PlaySound(20);
        data.coinsCount += MonoSingleton<YLZJ_GameCol>.Instance.CurrentScore;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();

        this.gameObject.SetActive(false);
        MonoSingleton<YLZJ_GameCol>.Instance.NextLv();
    }

}
