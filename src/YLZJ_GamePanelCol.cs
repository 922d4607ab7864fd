/*
 * In-game HUD. On enable it starts music, resets the star count and progress bar, wires its
 * buttons, and shows either the first-level tip or the ad-driven imgJiaSu offer. Every frame,
 * Update copies sld from YLZJ_GameCol into the progress bar and derives StarNum and the lit stars
 * from it. It also toggles imgZhiShi when the car has left the camera view.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_GamePanelCol : MonoSingleton<YLZJ_GamePanelCol>
{
    public Button btnPause,btnPlay, btnJiaSuVideo, btnJiaSuClose;
    public GameObject ImgTip, PausePanel, ImgStars, PassPanel, FailPanel, RevivePanel;
    public GameObject imgZhiShi,imgJiaSu;
    public Text txtCoin,txtLv;
    public Image imgSld;
    /// <summary>
    /// Stars for the current progress, 0 to 3; reset on enable and recalculated each frame from the
    /// bar fill.
    /// </summary>
    public int StarNum;

    private YLZJ_GameData data;
    private void OnEnable()
    {
        AudioManager.Instance.PlayMusic(2,true);
        StarNum = 0;
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btnPause.onClick.RemoveListener(PauseBtnClick);
        btnPause.onClick.AddListener(PauseBtnClick);
        btnJiaSuVideo.onClick.RemoveListener(BtnJiaSuVideoClick);
        btnJiaSuVideo.onClick.AddListener(BtnJiaSuVideoClick);
        imgSld.fillAmount = 0;
        btnJiaSuClose.onClick.RemoveListener(BtnJiaSuCloseClick);
        btnJiaSuClose.onClick.AddListener(BtnJiaSuCloseClick);
        // At level 1 or below the tip shows and btnPlay dismisses it. From level 2 on, the tip is
        // hidden and imgJiaSu is offered only when its ad is loaded.
        if (data.currentLv <= 1)
        {
            ImgTip.gameObject.SetActive(true);
            imgJiaSu.gameObject.SetActive(false);
            btnPlay.onClick.RemoveListener(PlayBtnClick);
            btnPlay.onClick.AddListener(PlayBtnClick);
        }
        else
        {
            ImgTip.gameObject.SetActive(false);

            if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[7]))
            {
                imgJiaSu.gameObject.SetActive(true);
            }
            else
            {
                imgJiaSu.gameObject.SetActive(false);
            }


        }

        txtCoin.text = data.coinsCount + "";
        txtLv.text ="关卡" + data.currentLv;
    }

    private void PauseBtnClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        PausePanel.SetActive(true);
    }

    private void PlayBtnClick()
    {
        ImgTip.SetActive(false);
    }

    private void BtnJiaSuCloseClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        imgJiaSu.SetActive(false);
    }


    Vector3 pos;
    Vector3 posLeft;
    Vector3 posRight;
    private void Update()
    {
        imgSld.fillAmount = MonoSingleton<YLZJ_GameCol>.Instance.sld;
        // Thresholds: below 0.6 gives 0 stars, 0.6 to under 0.8 gives 1, 0.8 to under 0.95 gives
        // 2, and 0.95 and up gives 3; e.g. fill 0.85 gives StarNum 2. The higher bands only switch
        // stars on, and only the below-0.6 band switches all three off.
        if (imgSld.fillAmount>=0.6f && imgSld.fillAmount<0.8f)
        {
            StarNum = 1;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        else if (imgSld.fillAmount >= 0.8f && imgSld.fillAmount < 0.95f)
        {
            StarNum = 2;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            ImgStars.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        }
        else if (imgSld.fillAmount >= 0.95f)
        {
            StarNum = 3;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            ImgStars.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            ImgStars.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
        }
        else if (imgSld.fillAmount<0.6f)
        {
            StarNum = 0;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            ImgStars.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            ImgStars.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
        }


        // CarPos and points one unit to its left and right are projected to viewport space, where
        // 0 to 1 on both x and y is on screen.
        pos = Camera.main.WorldToViewportPoint(MonoSingleton<YLZJ_GameCol>.Instance.CarPos.position);
        posLeft = Camera.main.WorldToViewportPoint(MonoSingleton<YLZJ_GameCol>.Instance.CarPos.position+new Vector3(-1,0,0));
        posRight = Camera.main.WorldToViewportPoint(MonoSingleton<YLZJ_GameCol>.Instance.CarPos.position + new Vector3(1, 0, 0));

        // imgZhiShi shows only when progress is at least 0.6 and all three points are off screen;
        // every other case falls through and hides it.
        if ((pos.x<0 || pos.x>1 || pos.y<0 || pos.y>1))
        {
            if (MonoSingleton<YLZJ_GameCol>.Instance.sld >= 0.6f)
            {
                if ((posLeft.x < 0 || posLeft.x > 1 || posLeft.y < 0 || posLeft.y > 1))
                {
                    if ((posRight.x < 0 || posRight.x > 1 || posRight.y < 0 || posRight.y > 1))
                    {
                        imgZhiShi.SetActive(true);
                        return;
                    }
                 
                }
            }

        }
        imgZhiShi.SetActive(false);
    }

    private void BtnJiaSuVideoClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        OpenAdResultCallback openAdSuccees = delegate (bool isSucces)
        {

        };
        // A rewarded close hides the offer and calls JiaSuKaiJu on the player; no reward leaves
        // the offer visible.
        OnAdCloseCallback onAdClose = delegate (bool isReward)
        {
            if (isReward)
            {
                imgJiaSu.SetActive(false);
                MonoSingleton<YLZJ_GameCol>.Instance.player.GetComponent<YLZJ_PlayerCol>().JiaSuKaiJu();
            }
        };
        LyAds.openAd(Singleton<Const>.Instance.AdList[7], openAdSuccees, onAdClose);
    }


    protected override void Init()
    {
    }

    protected override void UnInit()
    { 
    }
}
