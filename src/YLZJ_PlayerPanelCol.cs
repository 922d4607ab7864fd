/*
 * Player skin shop page. On first wake it builds one grid item for each entry of the saved
 * PlayerSkinList. On each enable it shows the current skin model, refreshes each grid item and
 * sets up the buy buttons. Buying with coins or through a rewarded ad unlocks a random locked
 * skin, makes it current, saves and rebuilds the preview; a coin purchase also refreshes the coin
 * displays on the parent skin panel and the main panel. UpdateInfo also tells the game controller
 * to change the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PlayerPanelCol : MonoBehaviour
{
    public Transform PlayerSkinGrids;
    public Transform PlayerSkinPos;

    public Button btnBuyPlayerSkin;
    public Button btnBuyPlayerSkinVideo;

    YLZJ_GameData data;

    /// <summary>
    /// Indices of locked skins, rebuilt by UpdatePlayerSkinInfo; the buy handlers pick from it, so
    /// it must be current before a purchase.
    /// </summary>
    public List<int> unLockIndex;

    /// <summary>
    /// Fixed cost of one random skin, shown on the buy button as x3000.
    /// </summary>
    int price = 3000;

    public GameObject CarShow;
    public GameObject PackShow;
    public GameObject PlayerShow;

    private void Awake()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;

        for (int i = 0; i < data.PlayerSkinList.Count; i++)
        {
            // Each item gets index i, so it matches PlayerSkinList[i] and the i-th sprite from
            // LoadPlayerSprits.
            var itemGrid =Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadSkinUIItem("PlayerSkinItem"), PlayerSkinGrids);
            itemGrid.GetComponent<PlayerItemCol>().index = i;
            itemGrid.transform.GetChild(0).GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadPlayerSprits()[i];
        }

        btnBuyPlayerSkin.onClick.AddListener(BtnBuyPlayerSkinClick);

        btnBuyPlayerSkinVideo.onClick.AddListener(BtnBuyPlayerSkinVideoClick);
    }
    private void OnEnable()
    {
        // Old preview models are destroyed before the current one is created, so after this frame
        // only the model for data.playerID stays under PlayerSkinPos.
        foreach (Transform item in PlayerSkinPos)
        {
            Destroy(item.gameObject) ;
        }

        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPlayerSkin(data.playerID), PlayerSkinPos);

        foreach (Transform item in PlayerSkinGrids)
        {
            item.GetComponent<PlayerItemCol>().UpdataItem();
        }

        UpdatePlayerSkinInfo();

        CarShow.SetActive(false);
        PackShow.SetActive(false);
        PlayerShow.SetActive(true);
    }

    public void UpdateInfo()
    {
        foreach (Transform item in PlayerSkinPos)
        {
            Destroy(item.gameObject);
        }

        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPlayerSkin(data.playerID), PlayerSkinPos);

        foreach (Transform item in PlayerSkinGrids)
        {
            item.GetComponent<PlayerItemCol>().UpdataItem();
        }

        MonoSingleton<YLZJ_GameCol>.Instance.ChangePlayer();
    }

    void UpdatePlayerSkinInfo()
    {
        unLockIndex = new List<int>();

        for (int i = 0; i < data.PlayerSkinList.Count; i++)
        {
            if (!data.PlayerSkinList[i])
            {
                unLockIndex.Add(i);
            }
        }

        // With every skin unlocked both buy buttons are hidden; otherwise the coin button shows
        // and the video button depends on ad readiness.
        if (unLockIndex.Count == 0)
        {
            btnBuyPlayerSkin.gameObject.SetActive(false);
            btnBuyPlayerSkinVideo.gameObject.SetActive(false);

        }
        else
        {
            if (lygame.LyAds.isAdReady(Singleton<Const>.Instance.AdList[5]))
            {
                btnBuyPlayerSkinVideo.gameObject.SetActive(true);
            }
            else
            {
                btnBuyPlayerSkinVideo.gameObject.SetActive(false);
            }
            btnBuyPlayerSkin.gameObject.SetActive(true);
        }

        // Red price text warns of too few coins, but the button stays clickable and the handler
        // checks coins again.
        if (data.coinsCount < price)
        {
            btnBuyPlayerSkin.transform.GetChild(1).GetComponent<Text>().color = Color.red;
        }
        else
        {
            btnBuyPlayerSkin.transform.GetChild(1).GetComponent<Text>().color = Color.white;

        }

        btnBuyPlayerSkin.transform.GetChild(1).GetComponent<Text>().text = $"x{price}";
    }

    void BtnBuyPlayerSkinClick()
    {
        AudioManager.Instance.PlaySound(20);

        if (data.coinsCount >= price)
        {
            // Random.Range with int arguments leaves out the upper bound, so the roll is a valid
            // position in unLockIndex. Example: locked skins {2, 5, 7} and a roll of 1 unlock skin
            // 5.
            int num = UnityEngine.Random.Range(0, unLockIndex.Count);
            num = unLockIndex[num];

            data.PlayerSkinList[num] = true;
            data.playerID = num;
            data.coinsCount -= price;

            Singleton<YLZJ_DataManager>.Instance.SaveByJson();

            // The locked list is rebuilt before UpdateInfo, so the buttons already reflect the new
            // unlock.
            UpdatePlayerSkinInfo();
            UpdateInfo();

            transform.parent.GetComponent<YLZJ_AllSkinPanelCol>().UpdataCoin();
            MonoSingleton<YLZJ_MainPanelCol>.Instance.UpdateCoin();
        }
        else
        {
            print("金币不足");
            lygame.LyGames.showToast("金币不足");
        }
    }

    void BtnBuyPlayerSkinVideoClick()
    {
        AudioManager.Instance.PlaySound(20);
        lygame.OpenAdResultCallback resultCallback = delegate (bool isSucces)
        {
        };

        lygame.OnAdCloseCallback closeCallback = delegate (bool isReward)
        {
            if (isReward)
            {
                // Same random pick as the coin purchase but costs nothing; unLockIndex is read
                // when the ad closes, not when the button is pressed.
                int num = UnityEngine.Random.Range(0, unLockIndex.Count);
                num = unLockIndex[num];

                data.PlayerSkinList[num] = true;
                data.playerID = num;

                Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                UpdatePlayerSkinInfo();
                UpdateInfo();
            }
        };

        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[5], resultCallback, closeCallback);

    }
}
