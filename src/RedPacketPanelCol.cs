/*
 * Offers an unopened red packet and opens it only through a rewarded ad. ActiveRedPanel shows the
 * panel with the chosen type's visual and remembers the type and an optional panel; enabling
 * pauses game time. When the ad closes with a reward, the new-player flag is saved if that type
 * applies, OpendRedPacketPanelCol takes over with the same type and panel, and this panel hides.
 * Closing instead resumes time, reactivates the stored panel and pauses chasing enemies for three
 * seconds.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RedPacketPanelCol : MonoBehaviour
{
    public static RedPacketPanelCol Instance;
    public Button btnOpen;
    public Button btnClose;
    public Transform RedPacketTypes;
    public RedTypes redTypes;
    void Awake()
    {
        Instance = this;
        this.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Removing before adding keeps each button at one listener however often the panel is
        // re-enabled.
        btnOpen.onClick.RemoveListener(OpenRedPacketClick);
        btnClose.onClick.RemoveListener(BtnClose);
        btnOpen.onClick.AddListener(OpenRedPacketClick);
        btnClose.onClick.AddListener(BtnClose);
        btnClose.transform.localScale = Vector3.zero;
        // SetUpdate(true) runs the tween on unscaled time; otherwise the time-scale pause on the
        // next line would freeze the close button at zero size.
        btnClose.transform.DOScale(Vector3.one, 2f).SetEase(Ease.InOutExpo).SetUpdate(true);
        Time.timeScale = 0;
    }

    private void BtnClose()
    {
        this.gameObject.SetActive(false);
        Time.timeScale = 1;
        if (_panel)
        {
            _panel.SetActive(true);
        }
        if(YLZJ_GameCol.Instance.IsPlaying)
        {
            foreach (var item in YLZJ_GameCol.Instance.Enemys)
            {
                if(item.GetComponent<YLZJ_EnemyCol>().isFindPlayer == true)
                {
                    item.GetComponent<YLZJ_EnemyCol>().speed = 0;
                    Invoke("HuiFuSpeed", 3);
                }
            }
        }
    }
    void HuiFuSpeed()
    {
        print("huifu");
        foreach (var item in YLZJ_GameCol.Instance.Enemys)
        {
            if (item.GetComponent<YLZJ_EnemyCol>().isFindPlayer == true)
            {
                item.GetComponent<YLZJ_EnemyCol>().speed = item.GetComponent<YLZJ_EnemyCol>().zhuiSpeed;
            }
        }
    }
    GameObject _panel;
    public void ActiveRedPanel(RedTypes types,GameObject panel = null)
    {
        AudioManager.Instance.PlaySound(32, 1);
        this.gameObject.SetActive(true);
        _panel = panel;
        // Kept in a field because the ad close callback reads it after this method returns.
        redTypes = types;
        for (int i = 0; i < RedPacketTypes.childCount; i++)
        {
            RedPacketTypes.GetChild(i).gameObject.SetActive(false);
        }
        switch (types)
        {
            case RedTypes.newPeopleRed:
                RedPacketTypes.GetChild(0).gameObject.SetActive(true);
                break;
            case RedTypes.xjRed:
                RedPacketTypes.GetChild(1).gameObject.SetActive(true);
                break;
            case RedTypes.xyRed:
                RedPacketTypes.GetChild(2).gameObject.SetActive(true);
                break;
        }
    }

    void OpenRedPacketClick()
    {
        OpenAdResultCallback result = (isSucces) => { };
        OnAdCloseCallback close = (isReward) =>
        {
            // An ad that closes without a reward leaves this panel open and grants nothing.
            if (isReward == true)
            {
                if (redTypes == RedTypes.newPeopleRed)
                {
                    Singleton<YLZJ_DataManager>.Instance.data.isFirstRedPacket = true;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                }
                OpendRedPacketPanelCol.Instance.ActiveOpendRedPanel(redTypes, _panel);
                this.gameObject.SetActive(false);
            }
        };
        LyAds.openAd("hongbao_game", result, close);
    }
}
