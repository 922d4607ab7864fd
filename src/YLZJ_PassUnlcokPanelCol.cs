/*
 * Gives the reward for a full progress bar. On enable it resets the saved bar value to 0, finds
 * the first locked pack skin, and shows either that pack or a coin reward. The claim button grants
 * the reward after a rewarded ad, or straight away when no ad is ready, then saves and closes. Any
 * close runs OnDisable, which makes the pass panel redraw its coins and bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PassUnlcokPanelCol : MonoBehaviour
{
    public Button btnClose;
    public Button btnVideoGet;

    public GameObject ImgPack;

    public GameObject ImgCoin;


    YLZJ_GameData data;

    /// <summary>
    /// Index of the first locked pack skin; 1000 means none was found, and the checks below treat
    /// any value above 100 as that case.
    /// </summary>
    int packIndex;
    private void OnEnable()
    {
        packIndex = 1000;
        data = Singleton<YLZJ_DataManager>.Instance.data;
        data.currentSld = 0;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();

        if (lygame.LyAds.isAdReady( Singleton<Const>.Instance.AdList[5]))
        {
            // Only the button's first child follows ad readiness; the button itself stays
            // clickable either way.
            btnVideoGet.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            btnVideoGet.transform.GetChild(0).gameObject.SetActive(false);

        }

        btnClose.onClick.RemoveListener(BtnCloseClick);
        btnClose.onClick.AddListener(BtnCloseClick);

        btnVideoGet.onClick.RemoveListener(BtnVideoGetClick);
        btnVideoGet.onClick.AddListener(BtnVideoGetClick);

        // Example: with PackSkinList {true, false, false}, packIndex becomes 1. If every entry is
        // true it stays 1000 and 300 coins are offered.
        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            if (!data.PackSkinList[i])
            {
                packIndex = i;
                break;
            }
        }

        if (packIndex >100)
        {
            ImgPack.SetActive(false);
            ImgCoin.SetActive(true);
        }
        else
        {
            ImgPack.SetActive(true);
            ImgCoin.SetActive(false);
        }
    }

    void BtnCloseClick()
    {
        this.gameObject.SetActive(false);
    }

    void BtnVideoGetClick()
    {
        AudioManager.Instance.PlaySound(20);

        if (lygame.LyAds.isAdReady(Singleton<Const>.Instance.AdList[5]))
        {
            lygame.OpenAdResultCallback resultCallback = delegate (bool isSucces)
            {
            };

            lygame.OnAdCloseCallback closeCallback = delegate (bool isReward)
            {
                if (isReward)
                {
                    if (packIndex > 100)
                    {
                        data.coinsCount += 300;

                    }
                    else
                    {
                        data.PackSkinList[packIndex] = true;
                    }
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                    this.gameObject.SetActive(false);
                }
            };

            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[5], resultCallback, closeCallback);
        }
        else
        {
            // With no ad ready, the same reward is granted without watching anything.
            if (packIndex > 100)
            {
                data.coinsCount += 300;

            }
            else
            {
                data.PackSkinList[packIndex] = true;
            }
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
            this.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Runs on every close, including the close button, so the pass panel gets GetEnd once this
    /// panel is gone.
    /// </summary>
    private void OnDisable()
    {
        MonoSingleton<YLZJ_GamePanelCol>.Instance.PassPanel.GetComponent<YLZJ_PassPanel>().GetEnd();
    }

}
