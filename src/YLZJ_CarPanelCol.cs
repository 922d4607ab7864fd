/*
 * Car-skin shop page: it builds one grid item per CarSkinList entry, previews the selected car,
 * and unlocks a random locked car either for coins or after a rewarded ad. UpdateCarInfo rebuilds
 * the list of locked indices that both purchase paths draw from; OnEnable and each successful
 * unlock call it. UpdateInfo then swaps both the preview model and the car on YLZJ_GameCol to the
 * new carID. The coin path also refreshes the coin text on the parent panel and the main panel.
 */
using lygame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class YLZJ_CarPanelCol : MonoBehaviour
{
    public Transform CarGrids,CarPos;
    public Button btnBuyCar, btnBuyCarVideo;
    /// <summary>
    /// Indices of cars still locked; recomputed by UpdateCarInfo and read by both buy handlers.
    /// </summary>
    public List<int> unLockIndex;
    public GameObject CarShow, PackShow, PlayerShow;
    private YLZJ_GameData data;
    /// <summary>
    /// Coin cost of one random car unlock; it is also written onto the buy button's label.
    /// </summary>
    private int price = 1000;
    private void Awake()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // Grid items are created once in Awake. Item i gets index i and the i-th sprite, so
        // LoadCarSprits must return at least CarSkinList.Count sprites.
        for (int i = 0; i < data.CarSkinList.Count; i++)
        {
            GameObject prefab = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadSkinUIItem("CarItem"), CarGrids);
            prefab.GetComponent<CarItemCol>().index = i;
            prefab.transform.GetChild(1).GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadCarSprits()[i];
        }
        btnBuyCar.onClick.AddListener(BtnBuyCarClick);
        btnBuyCarVideo.onClick.AddListener(BtnBuyCarVideoClick);
    }

    private void OnEnable()
    {
        // Clears the preview slot before spawning the selected car, so only one model sits under
        // CarPos.
        foreach (Transform item in CarPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadCarSkin(data.carID), CarPos).transform.localScale = Vector3.one;
        foreach (Transform item in CarGrids)
        {
            item.GetComponent<CarItemCol>().UpdataItem();
        }
        UpdateCarInfo();

        CarShow.SetActive(true);
        PackShow.SetActive(false);
        PlayerShow.SetActive(false);
    }

    public void UpdateInfo()
    {
        foreach (Transform item in CarPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadCarSkin(data.carID), CarPos);

        foreach (Transform item in CarGrids)
        {
            item.GetComponent<CarItemCol>().UpdataItem();
        }

        // Replaces the car used in the game scene too, parenting it under the game's CarPos at
        // zero local position.
        Destroy(MonoSingleton<YLZJ_GameCol>.Instance.Car);
        MonoSingleton<YLZJ_GameCol>.Instance.Car = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadCarSkin(data.carID));
        MonoSingleton<YLZJ_GameCol>.Instance.Car.transform.SetParent(MonoSingleton<YLZJ_GameCol>.Instance.CarPos);
        MonoSingleton<YLZJ_GameCol>.Instance.Car.transform.localPosition = Vector3.zero;
    }

    private void UpdateCarInfo()
    {
        unLockIndex = new List<int>();
        for (int i = 0; i < data.CarSkinList.Count; i++)
        {
            if (!data.CarSkinList[i])
            {
                unLockIndex.Add(i);
            }
        }
        // With every car unlocked, both buy buttons are hidden; otherwise the ad button shows only
        // when its ad is loaded.
        if (unLockIndex.Count == 0)
        {
            btnBuyCar.gameObject.SetActive(false);
            btnBuyCarVideo.gameObject.SetActive(false);
        }
        else
        {
            if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[5]))
            {
                btnBuyCarVideo.gameObject.SetActive(true);
            }
            else
            {
                btnBuyCarVideo.gameObject.SetActive(false);
            }
            btnBuyCar.gameObject.SetActive(true);
        }

        // The label turns red when coins are below price, e.g. 900 coins against 1000.
        if (data.coinsCount < price)
        {
            btnBuyCar.transform.GetChild(1).GetComponent<Text>().color = Color.red;
        }
        else
        {
            btnBuyCar.transform.GetChild(1).GetComponent<Text>().color = Color.white;
        }
        btnBuyCar.transform.GetChild(1).GetComponent<Text>().text = "x" + price;
    }

    private void BtnBuyCarClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        if (data.coinsCount >= price)
        {
            // Picks a random position in unLockIndex and maps it to a car index. For example,
            // locked list {2,5} with Random.Range(0,2) returning 1 selects car 5.
            int i = Random.Range(0, unLockIndex.Count);

            i = unLockIndex[i];
            data.CarSkinList[i] = true;
            data.carID = i;

            data.coinsCount-=price;

            Singleton<YLZJ_DataManager>.Instance.SaveByJson();

            UpdateCarInfo();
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

    private void BtnBuyCarVideoClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        OpenAdResultCallback openAdSuccees = delegate (bool isSucces)
        {

        };
        // On a rewarded close the same random unlock runs without charging coins; a close without
        // reward changes nothing.
        OnAdCloseCallback onAdClose = delegate (bool isReward)
        {
            if (isReward)
            {
                int i = Random.Range(0, unLockIndex.Count);

                i = unLockIndex[i];
                data.CarSkinList[i] = true;

                data.carID = i;

                Singleton<YLZJ_DataManager>.Instance.SaveByJson();

                UpdateCarInfo();
                UpdateInfo();
            }
           
        };
        LyAds.openAd(Singleton<Const>.Instance.AdList[5], openAdSuccees, onAdClose);
    }
}
