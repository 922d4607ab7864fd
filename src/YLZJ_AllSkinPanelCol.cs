/*
 * Skin shop container that shows the current coin count and switches between three sub-panels:
 * car, pack and player. After each tab click exactly one of them is active. Coins are re-read from
 * the shared game data whenever the panel is enabled. The car and pack pages call UpdataCoin after
 * spending coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_AllSkinPanelCol : MonoBehaviour
{
    public Button btnClose,btnCar,btnPack,btnPlayer;
    public GameObject CarPanel, PlayerPanel, PackPanel;
    public Text txtCoin;

    /// <summary>
    /// Set in OnEnable, which Unity runs before Start, so it is assigned before this panel's first
    /// UpdataCoin call.
    /// </summary>
    private YLZJ_GameData data;
    private void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        UpdataCoin();
    }

    void Start()
    {
        btnClose.onClick.AddListener(BtnCloseClick);
        btnCar.onClick.AddListener(BtnCarClick);
        btnPack.onClick.AddListener(BtnPackClick);
        btnPlayer.onClick.AddListener(BtnPlayerClick);
    }

    public void UpdataCoin()
    {
        txtCoin.text = data.coinsCount + "";
    }

    void BtnCloseClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        this.gameObject.SetActive(false);
    }

    private void BtnCarClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        CarPanel.SetActive(true);
        PlayerPanel.SetActive(false);
        PackPanel.SetActive(false);
    }

    private void BtnPackClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        CarPanel.SetActive(false);
        PlayerPanel.SetActive(false);
        PackPanel.SetActive(true);
    }

    private void BtnPlayerClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        CarPanel.SetActive(false);
        PlayerPanel.SetActive(true);
        PackPanel.SetActive(false);
    }
}
