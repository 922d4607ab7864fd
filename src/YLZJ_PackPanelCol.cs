/*
 * Pack-skin shop page: it builds one grid item per PackSkinList entry, previews the selected pack,
 * and unlocks a random locked pack for 2000 coins or after a rewarded ad. UpdatePackInfo rebuilds
 * the locked-index list that both purchase paths draw from. Each unlock saves, then calls
 * UpdateInfo, which refreshes the preview and grid and calls ChangePack on the player's
 * YLZJ_PlayerCol. Only the coin path refreshes the coin text on the parent and main panels.
 */
using lygame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PackPanelCol : MonoBehaviour
{
    public Transform PackGrids, PackPos;
    public Button btnBuyPack, btnBuyPackVideo;
    public List<int> unLockIndex;
    private YLZJ_GameData data;
    public GameObject CarShow, PackShow, PlayerShow;
    private int price=2000;
    private void Awake()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // Items are built once; item i takes the i-th pack sprite on child 0, so LoadPackSprits
        // must return at least PackSkinList.Count sprites.
        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            GameObject prefab = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadSkinUIItem("PackItem"), PackGrids);
            prefab.GetComponent<PackItemCol>().index = i;
            prefab.transform.GetChild(0).GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadPackSprits()[i];
        }
        btnBuyPack.onClick.AddListener(BtnBuyPackClick);
        btnBuyPackVideo.onClick.AddListener(BtnBuyPackVideoClick);
    }

    private void OnEnable()
    {
        // Old preview children are destroyed before the selected pack is spawned under PackPos.
        foreach (Transform item in PackPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(data.packID), PackPos);
        foreach (Transform item in PackGrids)
        {
            item.GetComponent<PackItemCol>().UpdataItem();
        }

        UpdatePackInfo();

        // Switches the shared showcase so only PackShow is visible while this page is open.
        CarShow.SetActive(false);
        PackShow.SetActive(true);
        PlayerShow.SetActive(false);
    }

    public void UpdateInfo()
    {
        foreach (Transform item in PackPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(data.packID), PackPos);
        foreach (Transform item in PackGrids)
        {
            item.GetComponent<PackItemCol>().UpdataItem();
        }

        MonoSingleton<YLZJ_GameCol>.Instance.player.GetComponent<YLZJ_PlayerCol>().ChangePack();
    }

    private void UpdatePackInfo()
    {
        unLockIndex = new List<int>();
        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            if (!data.PackSkinList[i])
            {
                unLockIndex.Add(i);
            }
        }
        // With no locked packs, both buttons are hidden. The video button also needs AdList[5] to
        // be loaded, the same ad slot the car page checks.
        if (unLockIndex.Count == 0)
        {
            btnBuyPack.gameObject.SetActive(false);
            btnBuyPackVideo.gameObject.SetActive(false);
        }
        else
        {
            if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[5]))
            {
                btnBuyPackVideo.gameObject.SetActive(true);
            }
            else
            {
                btnBuyPackVideo.gameObject.SetActive(false);
            }
            btnBuyPack.gameObject.SetActive(true);
        }

        // The button label shows x2000 and turns red when coins are short, e.g. 1500 coins.
        if (data.coinsCount < price)
        {
            btnBuyPack.transform.GetChild(1).GetComponent<Text>().color = Color.red;
        }
        else
        {
            btnBuyPack.transform.GetChild(1).GetComponent<Text>().color = Color.white;
        }
        btnBuyPack.transform.GetChild(1).GetComponent<Text>().text = "x" + price;
    }

    private void BtnBuyPackVideoClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        OpenAdResultCallback openAdSuccees = delegate (bool isSucces)
        {

        };
        OnAdCloseCallback onAdClose = delegate (bool isReward)
        {
            if (isReward)
            {
                // Maps a random position in unLockIndex to a pack index; e.g. locked {0,3,4} with
                // roll 2 unlocks pack 4, which also becomes packID.
                int i = Random.Range(0, unLockIndex.Count);
                i = unLockIndex[i];
                data.PackSkinList[i] = true;
                data.packID = i;

                Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                UpdatePackInfo();
                UpdateInfo();
            }
        };
        LyAds.openAd(Singleton<Const>.Instance.AdList[5], openAdSuccees, onAdClose);
    }

    private void BtnBuyPackClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        // Coins are deducted and saved before refreshing. UpdatePackInfo runs first, so the locked
        // list and label colour reflect the new balance.
        if (data.coinsCount >= price)
        {
            int i = Random.Range(0, unLockIndex.Count);
            i = unLockIndex[i];
            data.PackSkinList[i] = true;
            data.packID = i;
            data.coinsCount -= price;
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();

            UpdatePackInfo();
            UpdateInfo();

            transform.parent.GetComponent<YLZJ_AllSkinPanelCol>().UpdataCoin();
            MonoSingleton<YLZJ_MainPanelCol>.Instance.UpdateCoin();
        }
        else
        {
            print("金币不足");
            LyGames.showToast("金币不足");
        }
    }
}
