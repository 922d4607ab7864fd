/*
 * Checks the shop's car, bag and character pages against saved data and the scene: buying with
 * coins or by ad, choosing, time-limited trials, and how the chosen skin replaces the car, bag or
 * model. Shop resets everything, sets the coins, starts the scene and opens the shop from the main
 * menu.
 */
using System;
using System.Linq;
using System.Threading;
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinTests
{
    static Game Shop(int coins)
    {
        H.Fresh();
        H.Data.coinsCount = coins;
        Game g = new Game().Start();
        g.main.btnSkin.onClick.Invoke();
        H.Frames(1);
        return g;
    }

    [Fact]
    public void CarSkins_ChooseBuyUnlockAndTrial()
    {
        Game g = Shop(1500);
        g.shop.btnCar.onClick.Invoke();
        Assert.Equal(6, g.cars.CarGrids.childCount);
        // The selected car 0 uses skin_Choose, and item 1 shows its lock, child 2 of a car item.
        Assert.Equal("Img/skin_Choose", g.cars.CarGrids.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.True(g.cars.CarGrids.GetChild(1).GetChild(2).gameObject.activeSelf);

        g.cars.CarGrids.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("暂未解锁", LyGames.lastToast);

        // Buying unlocks and selects a locked car: 1500 coins drop to 500, so a car costs 1000,
        // and both coin texts update. With 500 left the label turns red and the next purchase is
        // refused.
        g.cars.btnBuyCar.onClick.Invoke();
        int bought = H.Data.carID;
        Assert.True(bought > 0 && H.Data.CarSkinList[bought]);
        Assert.Equal(500, H.Data.coinsCount);
        Assert.Equal("500", g.shop.txtCoin.text);
        Assert.Equal("500", g.main.txtCoin.text);
        Assert.Equal(Color.red, g.cars.btnBuyCar.transform.GetChild(1).GetComponent<Text>().color);
        // The level car is replaced by the bought car's copy under CarPos.
        Assert.Equal("Car" + bought + "(Clone)", g.gameCol.Car.name);
        Assert.Equal(g.gameCol.CarPos, g.gameCol.Car.transform.parent);
        g.cars.btnBuyCar.onClick.Invoke();
        Assert.Equal("金币不足", LyGames.lastToast);
        Assert.Equal(2, H.Data.CarSkinList.Count(x => x));

        g.cars.CarGrids.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, H.Data.carID);
        // The video button unlocks another car without spending coins.
        g.cars.btnBuyCarVideo.onClick.Invoke();
        Assert.Equal(3, H.Data.CarSkinList.Count(x => x));
        Assert.Equal(500, H.Data.coinsCount);

        for (int i = 0; i < 6; i++) H.Data.CarSkinList[i] = i != 5;
        // Car 5 gets a real-clock limit 1.5 s ahead, so its timer (child 3, text child 1) reads
        // 00:00 or 00:01; the page is toggled so its items reflect the changed data.
        H.Data.CarLimitTimeList[5] = DateTime.Now.AddSeconds(1.5).ToString();
        g.cars.gameObject.SetActive(false);
        g.cars.gameObject.SetActive(true);
        Transform trial = g.cars.CarGrids.GetChild(5);
        Assert.True(trial.GetChild(3).gameObject.activeSelf);
        Assert.Matches("^00:0[01]$", trial.GetChild(3).GetChild(1).GetComponent<Text>().text);
        trial.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(5, H.Data.carID);
        // The limit is a real-clock time, so the test sleeps 1.6 s; two frames later car 5 has
        // expired and car 0 is back.
        Thread.Sleep(1600);
        H.Frames(2, 1f);
        Assert.Equal(0, H.Data.carID);
        Assert.Equal("Car0(Clone)", g.gameCol.Car.name);

        H.Data.CarSkinList[5] = true;
        g.cars.gameObject.SetActive(false);
        g.cars.gameObject.SetActive(true);
        // With every car owned, both buy buttons are hidden.
        Assert.False(g.cars.btnBuyCar.gameObject.activeSelf || g.cars.btnBuyCarVideo.gameObject.activeSelf);
    }

    [Fact]
    public void BagSkins_BuyChangesPlayersBag()
    {
        Game g = Shop(2500);
        g.shop.btnPack.onClick.Invoke();
        Assert.Equal(6, g.packs.PackGrids.childCount);
        // At 2500 coins the label is white; the bag costs 2000, leaving 500.
        Assert.Equal(Color.white, g.packs.btnBuyPack.transform.GetChild(1).GetComponent<Text>().color);
        g.packs.btnBuyPack.onClick.Invoke();
        Assert.Equal(500, H.Data.coinsCount);
        H.Frames(1);
        // The new bag replaces the old one as the only child of packPos.
        Assert.Equal("Skins/Pack/" + H.Data.packID + "(Clone)", g.player.packPos.GetChild(0).name);
        Assert.Equal(1, g.player.packPos.childCount);
        g.packs.btnBuyPack.onClick.Invoke();
        Assert.Equal("金币不足", LyGames.lastToast);
    }

    [Fact]
    public void CharacterSkins_BuyChangesPlayerModel()
    {
        Game g = Shop(3000);
        g.shop.btnPlayer.onClick.Invoke();
        Assert.Equal(6, g.players.PlayerSkinGrids.childCount);
        g.players.btnBuyPlayerSkin.onClick.Invoke();
        // A character skin takes all 3000 coins; its model becomes playerAnimator under the
        // player, and choosing item 0 swaps it back.
        Assert.Equal(0, H.Data.coinsCount);
        Assert.Equal("Player" + H.Data.playerID + "(Clone)", g.player.playerAnimator.name);
        Assert.Equal(g.player.transform, g.player.playerAnimator.transform.parent);
        g.players.PlayerSkinGrids.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Player0(Clone)", g.player.playerAnimator.name);
    }
}
