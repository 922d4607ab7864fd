/*
 * Panel that, when enabled, plays a sound, opens an ad, shows the coin count and wires its three
 * buttons. Back and again share one handler that hides the panel and calls NextLv on YLZJ_GameCol.
 * The next button is shown only when its rewarded ad is ready, and a rewarded close advances
 * currentLv and saves before calling NextLv.
 */
using DG.Tweening;
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_FailPanel : MonoBehaviour
{
    public Button btnBack, btnNext, btnAgain;
    public Text txtCoin;
    private YLZJ_GameData data;

    /// <summary>
    /// Listeners are removed before they are added, so each reopening keeps one copy of each.
    /// </summary>
    private void OnEnable()
    {
        AudioManager.Instance.PlaySound(12, 1);
        LyAds.openAd(Singleton<Const>.Instance.AdList[1]);
        data = Singleton<YLZJ_DataManager>.Instance.data;
        txtCoin.text =data.coinsCount + "";
        btnBack.onClick.RemoveListener(BtnBackAgainClick);
        btnBack.onClick.AddListener(BtnBackAgainClick);
        btnNext.onClick.RemoveListener(BtnNextClick);
        btnNext.onClick.AddListener(BtnNextClick);
        btnAgain.onClick.RemoveListener(BtnBackAgainClick);
        btnAgain.onClick.AddListener(BtnBackAgainClick);
        btnNext.gameObject.SetActive(LyAds.isAdReady(Singleton<Const>.Instance.AdList[4]));
    }

    private void BtnNextClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        OpenAdResultCallback openAdSuccees = delegate (bool isSucces)
        {

        };
        OnAdCloseCallback onAdClose = delegate (bool isReward)
        {
            if (isReward)
            {
                // currentLv is raised and saved before NextLv is called; the back and again path
                // calls NextLv without changing currentLv.
                data.currentLv++;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                gameObject.SetActive(false);
                MonoSingleton<YLZJ_GameCol>.Instance.NextLv();
            }
        };
        LyAds.openAd(Singleton<Const>.Instance.AdList[4], openAdSuccees, onAdClose);
    }

    private void BtnBackAgainClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        MonoSingleton<YLZJ_GameCol>.Instance.NextLv();
    }
}
