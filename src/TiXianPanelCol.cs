/*
 * Runs the withdrawal screen. Enabling it loads the saved data, shows the balance in both labels,
 * keeps one listener on each button and selects the first amount. The withdraw button only shows
 * an insufficient-amount toast, whatever amount is chosen; the records button opens TXJLPanel.
 */
using lygame;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TiXianPanelCol : MonoBehaviour
{
    public static TiXianPanelCol Instance;
    public Button btnTXJL;
    public Button btnTX;
    public GameObject TXJLPanel;
    public Image imgChoose;
    public Transform TXJEBtns;
    public Text txtHBMoney;
    public Text txtCanTXMoney;

    float[] moneyS = new float[] {20f,30f,50,80};
    float CurrentTXMoney;
    YLZJ_GameData data;
    void Awake()
    {
        Instance = this;
        this.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btnTX.onClick.RemoveListener(TXbtnClick);
        btnTX.onClick.AddListener(TXbtnClick);
        btnTXJL.onClick.RemoveListener(TXJLbtnClick);
        btnTXJL.onClick.AddListener(TXJLbtnClick);
        txtHBMoney.text = data.allMoney.ToString("f2") + "元";
        txtCanTXMoney.text = data.allMoney.ToString("f2") + "元";
        ChooseTXMoneyBtnClick(0);
    }
    /// <summary>
    /// index must lie in 0..3, and TXJEBtns may hold at most four children to match moneyS. For
    /// example, index 2 turns the third label white as 50.0元 and sets CurrentTXMoney to 50.
    /// </summary>
    public void ChooseTXMoneyBtnClick(int index)
    {
        int k = 0;
        foreach (Transform item in TXJEBtns)
        {
            item.Find("txtMoney").GetComponent<Text>().text = " <color=#7686F3FF>" + moneyS[k].ToString("f1") + "元</color>  ";
            k++;
        }
        imgChoose.transform.SetParent(TXJEBtns.GetChild(index));
        // As the first sibling it draws behind the button's other children, so the label stays
        // visible over the highlight.
        imgChoose.transform.SetAsFirstSibling();
        imgChoose.transform.localPosition = Vector3.zero;
        TXJEBtns.GetChild(index).Find("txtMoney").GetComponent<Text>().text = " <color=#FFFFFFFF>" + moneyS[index].ToString("f1") + "元</color>  ";
        CurrentTXMoney = moneyS[index];
    }
    void TXJLbtnClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        TXJLPanel.SetActive(true);
    }
    void TXbtnClick()
    {
        LyGames.showToast("提现金额不足");
        print("提现金额不足");
    }
}
