/*
 * Shows how much an opened red packet paid and adds that amount to the saved balance.
 * ActiveOpendRedPanel activates the panel, whose OnEnable loads the shared game data and pauses
 * time. It then takes the payout from a fixed sequence, saves, and shows one of three type
 * visuals. Closing resumes time and reactivates the panel that was passed in. Any enemy chasing
 * the player is halted until HuiFuSpeed restores its speed three seconds later.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class OpendRedPacketPanelCol : MonoBehaviour
{
    public static OpendRedPacketPanelCol Instance;
    public Transform RedPacketTypes;
    public RedTypes redTypes;
    public Text txtMoney;
    public Button btnClose;
    /// <summary>
    /// Payouts are handed out in order, one per opening, indexed by the saved redPacket_Index while
    /// the balance is under 18.
    /// </summary>
    float[] money = new float[] {3.08f,1.00f,0.65f,0.43f,0.55f,0.31f,0.08f,0.36f,0.23f,0.46f,0.48f,0.18f,0.20f,
        0.27f,0.15f,0.17f,0.18f,0.09f,0.10f,0.11f,0.08f,0.32f,0.06f,0.08f,0.11f,0.05f,0.09f,0.31f,0.08f,0.36f,0.23f,
        0.32f,0.33f,0.16f,0.20f,0.26f,0.14f,0.16f,0.17f,0.09f,0.10f};
    YLZJ_GameData data;
    void Awake()
    {
        // Awake only runs if the object starts active, so it registers Instance and then hides
        // itself.
        Instance = this;
        this.gameObject.SetActive(false);
        btnClose.onClick.AddListener(CloseClick);
    }
    GameObject _panel;
    void CloseClick()
    {
        if (_panel)
        {
            _panel.SetActive(true);
        }
        this.gameObject.SetActive(false);
        // Time must run again before the Invoke below, since Invoke counts scaled time and would
        // never fire at a time scale of 0.
        Time.timeScale = 1;
        if (YLZJ_GameCol.Instance.IsPlaying)
        {
            foreach (var item in YLZJ_GameCol.Instance.Enemys)
            {
                if (item.GetComponent<YLZJ_EnemyCol>().isFindPlayer == true)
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
    void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btnClose.transform.localScale = Vector3.one;
        Time.timeScale = 0;
    }

    public void ActiveOpendRedPanel(RedTypes types,GameObject panel =null)
    {
        _panel = panel;
        // This must come before the balance checks, because OnEnable is what loads data.
        this.gameObject.SetActive(true);
        float addMoney = 0;
        AudioManager.Instance.PlaySound(33, 1);
        // Example: a balance of 17.50 with index 0 pays 3.08, giving 20.58, which then clears
        // isOpenRedPacket; at 19.5 or more neither branch runs and the panel shows 0.00元.
        if (data.allMoney<18)
        {
            if (data.redPacket_Index < money.Length)
            {
                addMoney = money[data.redPacket_Index];
                data.redPacket_Index++;
            }
            else
            {
                addMoney = 0.01f;
            }
            
        }
        else if (data.allMoney>= 18 && data.allMoney < 19.5)
        {
            addMoney = 0.01f;
        }
        txtMoney.text = addMoney.ToString("f2") + "元";
        data.allMoney += addMoney;
        if (data.allMoney >= 19.5)
        {
            data.isOpenRedPacket = false;
        }
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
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

}
