/*
 * Walks the menu panels built by Game().Start(): coin text, banner ad, the new-player red packet,
 * the skin shop tabs and the withdraw panel. Music and LastSound read the two AudioSources on
 * AudioManager to check which clip or one-shot played.
 */
using lygame;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Index 0 holds the music clip and index 1 the last one-shot sound. Either helper throws if
    /// that source, clip or one-shot is null.
    /// </summary>
    static string Music => AudioManager.Instance.gameObject.GetComponents<AudioSource>()[0].clip.name;
    static string LastSound => AudioManager.Instance.gameObject.GetComponents<AudioSource>()[1].lastOneShot.name;

    [Fact]
    public void MainMenu_ShowsCoinsAndButtons_PopsNewPlayerPacketOnce()
    {
        H.Fresh();
        // Packets are switched on through the static loader flag before Start, the same flag the
        // loader sets from the server.
        YLZJ_GameLoder.isOpenRedPacket = true;
        H.Data.coinsCount = 120;
        Game g = new Game().Start();
        Assert.Equal("Audio/1", Music);
        Assert.Equal("120", g.main.txtCoin.text);
        Assert.Contains("banner", LyAds.opened);
        Assert.True(g.main.btnLingHB.gameObject.activeSelf && g.main.btnTX.gameObject.activeSelf);
        // With packets on and the first packet not yet taken, start opens the red panel as
        // newPeopleRed. Opening it sets isFirstRedPacket, which keeps it from appearing after the
        // second start below.
        Assert.True(g.red.gameObject.activeSelf);
        Assert.Equal(RedTypes.newPeopleRed, g.red.redTypes);
        g.red.btnOpen.onClick.Invoke();
        Assert.True(H.Data.isFirstRedPacket);
        g.opened.btnClose.onClick.Invoke();

        // LingHB plays sound 32 and reuses the same red panel as xyRed, showing child 2 of
        // RedPacketTypes instead of child 0.
        g.main.btnLingHB.onClick.Invoke();
        Assert.Equal("Audio/32", LastSound);
        Assert.Equal(RedTypes.xyRed, g.red.redTypes);
        Assert.True(g.red.RedPacketTypes.GetChild(2).gameObject.activeSelf && !g.red.RedPacketTypes.GetChild(0).gameObject.activeSelf);
        g.main.btnTX.onClick.Invoke();
        Assert.True(g.withdraw.gameObject.activeSelf);
        g.main.btnSkin.onClick.Invoke();
        Assert.True(g.shop.gameObject.activeSelf);
        g.main.PlayBtnDown();
        Assert.True(g.hud.gameObject.activeSelf && !g.main.gameObject.activeSelf);

        // After the host reset and a second start, the new-player packet stays hidden.
        UnityHost.Reset();
        g = new Game().Start();
        Assert.False(g.red.gameObject.activeSelf);
        // Switching the static flag off and re-activating the main panel hides both money buttons
        // and also writes false to the saved flag.
        YLZJ_GameLoder.isOpenRedPacket = false;
        g.main.gameObject.SetActive(false);
        g.main.gameObject.SetActive(true);
        Assert.False(g.main.btnLingHB.gameObject.activeSelf || g.main.btnTX.gameObject.activeSelf);
        Assert.False(H.Data.isOpenRedPacket);
    }

    [Fact]
    public void SkinShopTabs_ShowOnePanelAtATime()
    {
        H.Fresh();
        H.Data.coinsCount = 77;
        Game g = new Game().Start();
        g.main.btnSkin.onClick.Invoke();
        // Shop coins show coinsCount as a plain integer.
        Assert.Equal("77", g.shop.txtCoin.text);
        H.Frames(1);
        g.shop.btnPack.onClick.Invoke();
        // Each tab click shows exactly one of the three panels and hides the other two.
        Assert.True(g.packs.gameObject.activeSelf && !g.cars.gameObject.activeSelf && !g.players.gameObject.activeSelf);
        g.shop.btnPlayer.onClick.Invoke();
        Assert.True(!g.packs.gameObject.activeSelf && !g.cars.gameObject.activeSelf && g.players.gameObject.activeSelf);
        g.shop.btnCar.onClick.Invoke();
        Assert.True(!g.packs.gameObject.activeSelf && g.cars.gameObject.activeSelf && !g.players.gameObject.activeSelf);
        g.shop.btnClose.onClick.Invoke();
        Assert.False(g.shop.gameObject.activeSelf);
    }

    [Fact]
    public void Withdraw_AmountsChosenOneMarked_WithdrawRefusedAndRecordsOpen()
    {
        H.Fresh();
        YLZJ_GameLoder.isOpenRedPacket = true;
        // 3.5 shows as "3.50元" with two decimals. isFirstRedPacket is true, so the new-player
        // packet does not open over the panel.
        H.Data.allMoney = 3.5f;
        H.Data.isFirstRedPacket = true;
        Game g = new Game().Start();
        g.main.btnTX.onClick.Invoke();
        Assert.Equal("3.50元", g.withdraw.txtHBMoney.text);
        // The choice marker starts under amount button 0.
        Assert.Equal(g.withdraw.TXJEBtns.GetChild(0), g.withdraw.imgChoose.transform.parent);
        // ChooseTXMoneyBtnClick(2) moves imgChoose under button 2 as its first child.
        g.withdraw.ChooseTXMoneyBtnClick(2);
        Transform chosen = g.withdraw.TXJEBtns.GetChild(2);
        Assert.Equal(chosen, g.withdraw.imgChoose.transform.parent);
        Assert.Equal(0, System.Array.IndexOf(new[] { chosen.GetChild(0), chosen.GetChild(1) }, g.withdraw.imgChoose.transform));
        // The chosen amount is wrapped in a white colour tag and the others in a second colour.
        // Amounts print with one decimal and padding spaces, for example 50.0 at index 2 and 80.0
        // at index 3.
        Assert.Equal(" <color=#FFFFFFFF>50.0元</color>  ", chosen.Find("txtMoney").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(" <color=#7686F3FF>80.0元</color>  ", g.withdraw.TXJEBtns.GetChild(3).Find("txtMoney").GetComponent<UnityEngine.UI.Text>().text);
        // With 3.50 held against the chosen 50.0, the withdrawal is refused with a toast.
        g.withdraw.btnTX.onClick.Invoke();
        Assert.Equal("提现金额不足", LyGames.lastToast);
        g.withdraw.btnTXJL.onClick.Invoke();
        Assert.True(g.withdraw.TXJLPanel.activeSelf);
    }
}
