/*
 * Panel whose OnEnable picks a skin category and index through ChackSkin. It shows only that
 * category's preview objects and instantiates the skin model under the third child of its show
 * object. The try button plays a sound and opens an ad. On reward, the close callback writes a
 * time one hour ahead into the matching limit list, equips that index, saves and hides the panel.
 * OnDisable removes listeners, hides every preview and destroys the spawned model, so each enable
 * rebuilds the panel.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using PathologicalGames;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Offers the first still-locked skin that is not on a running trial, checking cars, then packs,
/// then players, and grants it for one hour after a rewarded ad.
/// </summary>
public class YLZJ_ShiYongSkinPanelCol : MonoBehaviour
{
    public Button btnBack;
    public Button btnShiYong;
    public Button btnContinue;
    public Text txtCoin;
    public GameObject RawImgCar;
    public GameObject RawImgPack;
    public GameObject RawImgPlayer;
    public GameObject CarShow;
    public GameObject PackShow;
    public GameObject PlayerShow;
    /// <summary>
    /// Together with index, chosen by ChackSkin and read later by the ad close callback.
    /// </summary>
    public SkinType skinType;
    public int index;
    YLZJ_GameData data;
    /// <summary>
    /// Preview instance spawned by ChackSkin and destroyed in OnDisable.
    /// </summary>
    GameObject limitSkinObj;
    private void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // Listeners are added on every enable and removed in OnDisable, giving one of each per
        // showing.
        btnBack.onClick.AddListener(BtnBackClick);
        btnContinue.onClick.AddListener(BtnBackClick);
        btnShiYong.onClick.AddListener(BtnShiYongCilck);
        // The result is ignored; when no skin qualifies, nothing is shown and skinType and index
        // keep their earlier values.
        ChackSkin();
        txtCoin.text = data.coinsCount + "";
    }

    /// <summary>
    /// Categories are tried in order: car, pack, then player; the first with a qualifying index
    /// wins. Each Back*Skin call is repeated, rescanning its list for the assignment.
    /// </summary>
    public bool ChackSkin()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        if (BackCarSkin() >= 0)
        {
            index = BackCarSkin();
            skinType = SkinType.car;
            RawImgCar.SetActive(true);
            RawImgPack.SetActive(false);
            RawImgPlayer.SetActive(false);
            CarShow.SetActive(true);
            PackShow.SetActive(false);
            PlayerShow.SetActive(false);
            // Removes models left under the show object's third child before the new one is
            // spawned there.
            foreach(Transform item in CarShow.transform.GetChild(2))
            {
                Destroy(item.gameObject);
            }
            // The prefab comes from the resource manager by index and is parented under that same
            // child.
            limitSkinObj = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadCarSkin(index), CarShow.transform.GetChild(2));
      
            return true;
        }
        else if (BackPackSkin() >= 0)
        {
            index = BackPackSkin();
            skinType = SkinType.pack;
            RawImgCar.SetActive(false);
            RawImgPack.SetActive(true);
            RawImgPlayer.SetActive(false);
            CarShow.SetActive(false);
            PackShow.SetActive(true);
            PlayerShow.SetActive(false);
            foreach (Transform item in PackShow.transform.GetChild(2))
            {
                Destroy(item.gameObject);
            }
            limitSkinObj = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(index), PackShow.transform.GetChild(2));
            return true;
        }
        else if (BackPlayerSkin() >= 0)
        {
            index = BackPlayerSkin();
            skinType = SkinType.player;
            RawImgCar.SetActive(false);
            RawImgPack.SetActive(false);
            RawImgPlayer.SetActive(true);
            CarShow.SetActive(false);
            PackShow.SetActive(false);
            PlayerShow.SetActive(true);
            foreach (Transform item in PlayerShow.transform.GetChild(2))
            {
                Destroy(item.gameObject);
            }
            limitSkinObj = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPlayerSkin(index), PlayerShow.transform.GetChild(2));
            return true;
        }
        else
        {
            return false;
        }
    }
    private void BtnBackClick()
    {
        AudioManager.Instance.PlaySound(20);
        gameObject.SetActive(false);
    }
    private void BtnShiYongCilck()
    {
        AudioManager.Instance.PlaySound(20);
        // The open-result callback does nothing; only the close callback acts.
        lygame.OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
        {
 
        };
        lygame.OnAdCloseCallback OnAdCloseCallback = (bool isReward) =>
         {
             // Closing without a reward grants nothing and leaves the panel open.
             if (isReward)
             {
                 switch (skinType)
                 {
                     case SkinType.car:
                         // Stored via DateTime.ToString and read back with DateTime.Parse in
                         // BackCarSkin; an ad closed at 14:00 stores 15:00.
                         data.CarLimitTimeList[index] = DateTime.Now.AddHours(1).ToString();
                         data.carID = index;
                         break;
                     case SkinType.pack:
                         data.PackLimitTimeList[index] = DateTime.Now.AddHours(1).ToString();
                         data.packID = index;
                         break;
                     case SkinType.player:
                         data.PlayerLimitTimeList[index] = DateTime.Now.AddHours(1).ToString();
                         data.playerID = index;
                         break;
                     default:
                         break;
                 }
                 // Saved before hiding; hiding then runs the OnDisable cleanup.
                 Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                 gameObject.SetActive(false);
             }
         };
        // Uses ad slot entry 5 of Const AdList.
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[5], openAdResultCallback, OnAdCloseCallback);
    }

    #region 皮肤时效
    /// <summary>
    /// Returns the first index whose owned flag is false and whose GetBetweenSec from now to its
    /// parsed limit time is positive, or -1. Each limit entry up to the skin count must exist and
    /// parse as a date.
    /// </summary>
    public int BackCarSkin()
    {
        for (int i = 0; i < data.CarSkinList.Count; i++)
        {
            if (data.CarSkinList[i] == false&&TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[i])) > 0)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Same rule as BackCarSkin over the pack lists.
    /// </summary>
    public int BackPackSkin()
    {
        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            if (data.PackSkinList[i] == false && TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[i])) > 0)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Same rule as BackCarSkin over the player lists.
    /// </summary>
    public int BackPlayerSkin()
    {
        for (int i = 0; i < data.PlayerSkinList.Count; i++)
        {
            if (data.PlayerSkinList[i] == false && TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[i])) > 0)
            {
                return i;
            }
        }
        return -1;
    }
    #endregion
    private void OnDisable()
    {
        btnBack.onClick.RemoveListener(BtnBackClick);
        btnContinue.onClick.RemoveListener(BtnBackClick);
        btnShiYong.onClick.RemoveListener(BtnShiYongCilck);
        RawImgCar.SetActive(false);
        RawImgPack.SetActive(false);
        RawImgPlayer.SetActive(false);
        CarShow.SetActive(false);
        PackShow.SetActive(false);
        PlayerShow.SetActive(false);
        Destroy(limitSkinObj);
    }

}
