/*
 * Main menu singleton. On enable it plays menu music, shows coins, opens an ad, and runs HB_Col to
 * decide whether the red-packet and withdrawal buttons appear. Start wires the buttons once and
 * may open the new-player red packet. The skin pages call UpdateCoin after spending coins, reusing
 * the data reference taken in OnEnable.
 */
using DG.Tweening;
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_MainPanelCol : MonoSingleton<YLZJ_MainPanelCol>
{
    public Button btnSet, btnSkin,btnLingHB,btnTX;
    public GameObject GamePanel,SetPanel, SkinPanel;
    public Text txtCoin;

    private YLZJ_GameData data;
    
    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }

    void Start()
    {
        btnSet.onClick.AddListener(SetBtnCilck);
        btnSkin.onClick.AddListener(SkinBtnCilck);
        btnLingHB.onClick.AddListener(() => { AudioManager.Instance.PlaySound(20, 1); RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xyRed); });
        btnTX.onClick.AddListener(() => { AudioManager.Instance.PlaySound(20, 1); TiXianPanelCol.Instance.gameObject.SetActive(true); });
        // The new-player packet opens only when red packets are enabled, it has not been taken
        // yet, and its ad is ready. HB_Col runs from OnEnable before Start, so isOpenRedPacket is
        // already updated here.
        if (Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket && !Singleton<YLZJ_DataManager>.Instance.data.isFirstRedPacket && LyAds.isAdReady("hongbao_game"))
        {
            RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.newPeopleRed, null);
        }
    }

    private void OnEnable()
    {
        AudioManager.Instance.PlayMusic(1,true);
        data = Singleton<YLZJ_DataManager>.Instance.data;
        txtCoin.text = data.coinsCount + "";
        LyAds.openAd(Singleton<Const>.Instance.AdList[0]);

        HB_Col();
    }

    public void UpdateCoin()
    {
        txtCoin.text = data.coinsCount + "";
    }

    private void SetBtnCilck()
    {
        AudioManager.Instance.PlaySound(20, 1);
        SetPanel.gameObject.SetActive(true);
    }
    private void SkinBtnCilck()
    {
        AudioManager.Instance.PlaySound(20, 1);
        SkinPanel.gameObject.SetActive(true);
    }

    public void PlayBtnDown()
    {
        this.gameObject.SetActive(false);
        GamePanel.gameObject.SetActive(true);
    }


    public void HB_Col()
    {
        // isOpenRedPacket is set true only while allMoney is below maxMoney and
        // YLZJ_GameLoder.isOpenRedPacket is true, then saved; both buttons follow that result.
        if (Singleton<YLZJ_DataManager>.Instance.data.allMoney < Singleton<Const>.Instance.maxMoney && YLZJ_GameLoder.isOpenRedPacket)
        {
            Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket = true;
        }
        else
        {
            Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket = false;
        }

        Singleton<YLZJ_DataManager>.Instance.SaveByJson();

        if (Singleton<YLZJ_DataManager>.Instance.data.allMoney >= Singleton<Const>.Instance.maxMoney || !Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket)
        {
            btnLingHB.gameObject.SetActive(false);
            btnTX.gameObject.SetActive(false);
        }
        else
        {
            btnLingHB.gameObject.SetActive(true);
            btnTX.gameObject.SetActive(true);
        }
    }
}
