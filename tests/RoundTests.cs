/*
 * Drives whole rounds through the scene that Game builds, pressing the buttons a player would and
 * then checking panels, saved data and time scale. Each test starts from H.Fresh, so saved data
 * and singletons start empty. The helpers Playing, Passed and Finish bring a round to the state a
 * test needs. Frames are stepped by hand with H.Frames, and LyAds flags decide whether an ad is
 * ready and whether it is watched to the end.
 */
using System.Linq;
using lygame;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Sets the saved level before the scene starts, so the round loads at that level; Start runs
    /// the first frame and Play leaves the menu for the HUD.
    /// </summary>
    static Game Playing(int level = 1)
    {
        H.Fresh();
        H.Data.currentLv = level;
        return new Game().Start().Play();
    }

    /// <summary>
    /// Sets both red-packet switches, the static one and the saved one, and puts the bar at its
    /// start value only once the round is playing; for example, bar 40 becomes 52 after the pass.
    /// </summary>
    static Game Passed(int level = 1, int bar = 40, bool redPackets = false)
    {
        Game g = Playing(level);
        YLZJ_GameLoder.isOpenRedPacket = H.Data.isOpenRedPacket = redPackets;
        H.Data.currentSld = bar;
        return Finish(g);
    }

    /// <summary>Takes every item, then ends the round as reaching the car does.</summary>
    static Game Finish(Game g)
    {
        // Items of Game.Level run from z = 1 to 5.5, so 60 frames of forward stick reach all of
        // them; Stop plus one more frame settles movement before GameOver is called directly.
        g.Move(0, 1, 60);
        g.Stop();
        H.Frames(1);
        g.player.GameOver();
        return g;
    }

    [Fact]
    public void Hud_LevelTipProgressStarsAndCarMarker()
    {
        Game g = Playing();
        // Once the round plays, the first AudioSource on the AudioManager holds the clip named
        // Audio/2.
        Assert.Equal("Audio/2", AudioManager.Instance.gameObject.GetComponents<AudioSource>()[0].clip.name);
        Assert.Equal("关卡1", g.hud.txtLv.text);
        // At level 1 the tip shows and imgJiaSu stays hidden; the level 2 test checks the reverse.
        Assert.True(g.hud.ImgTip.activeSelf);
        Assert.False(g.hud.imgJiaSu.activeSelf);
        g.hud.btnPlay.onClick.Invoke();
        Assert.False(g.hud.ImgTip.activeSelf);
        Assert.False(g.hud.imgZhiShi.activeSelf);

        // Twenty-five frames forward take only part of the row: sld lands between 0.6 and 0.79,
        // the HUD bar mirrors it exactly and one star is lit.
        g.Move(0, 1, 25);
        g.Stop();
        H.Frames(1);
        Assert.Equal(g.gameCol.sld, g.hud.imgSld.fillAmount);
        Assert.InRange(g.gameCol.sld, 0.6f, 0.79f);
        Assert.Equal(1, g.hud.StarNum);
        Assert.True(g.hud.imgZhiShi.activeSelf);
        // CarDirectTipCol, added by the Game constructor, has moved the marker off the origin.
        Assert.NotEqual(Vector3.zero, g.hud.imgZhiShi.GetComponent<RectTransform>().anchoredPosition3D);
        g.Move(0, 1, 60);
        H.Frames(1);
        // Sixty more frames take every item and light three stars; the third star is the child of
        // the third holder that H.Panel built under ImgStars.
        Assert.Equal(3, g.hud.StarNum);
        Assert.True(g.hud.ImgStars.transform.GetChild(2).GetChild(0).gameObject.activeSelf);

        g.hud.btnPause.onClick.Invoke();
        Assert.True(g.pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Hud_SpeedBoostFromLevelTwoWhenAdReady()
    {
        Game g = Playing(2);
        Assert.False(g.hud.ImgTip.activeSelf);
        Assert.True(g.hud.imgJiaSu.activeSelf);
        g.hud.btnJiaSuVideo.onClick.Invoke();
        Assert.False(g.hud.imgJiaSu.activeSelf);
        // The boost sets the joystick speed to 4.8 and adds a trail copy under packPos after the
        // bag at child 0.
        Assert.Equal(4.8f, g.joystick.tmSpeed);
        Assert.Equal("TX/tuowei(Clone)", g.player.packPos.GetChild(1).name);

        // Turning the HUD off and on makes Unity run its enable logic again; with no ad loaded
        // imgJiaSu stays hidden.
        LyAds.adsLoaded = false;
        g.hud.gameObject.SetActive(false);
        g.hud.gameObject.SetActive(true);
        Assert.False(g.hud.imgJiaSu.activeSelf);
    }

    [Fact]
    public void Pause_ContinueBackAndReplay()
    {
        Game g = Playing();
        // One frame lets the HUD finish starting before pause is pressed.
        H.Frames(1);
        g.hud.btnPause.onClick.Invoke();
        H.Frames(1);
        g.pause.btnContinue.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(g.pause.gameObject.activeSelf);

        g.Move(0, 1, 30);
        g.hud.btnPause.onClick.Invoke();
        // Replay after 30 frames of movement restarts the same level: sld returns to 0 and
        // currentLv stays 1.
        g.pause.btnRePlay.onClick.Invoke();
        H.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, g.gameCol.sld);
        Assert.Equal(1, H.Data.currentLv);
        Assert.True(g.hud.gameObject.activeSelf);

        g.hud.btnPause.onClick.Invoke();
        // Back returns to the main menu and also puts timeScale back to 1 after the pause set it
        // to 0.
        g.pause.btnBack.onClick.Invoke();
        Assert.True(g.main.gameObject.activeSelf && !g.hud.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Pass_AdvancesLevelCountsBarUpAndPaysScore()
    {
        Game g = Passed();
        Assert.True(g.pass.gameObject.activeSelf);
        // The level is already advanced when the pass panel opens, before any button is pressed.
        Assert.Equal(2, H.Data.currentLv);
        // Ten items worth 2 each give the 20 shown; the coins are paid only by btnNextLv below.
        Assert.Equal("+20", g.pass.txtAddCoin.text);
        Assert.True(g.pass.star2.activeSelf && g.pass.star3.activeSelf);
        // The saved bar jumps from 40 to 52 while its text counts up over frames: 12 frames of
        // 0.03 s, 0.36 s in all, reach 52%.
        Assert.Equal(52, H.Data.currentSld);
        H.Frames(12, 0.03f);
        Assert.Equal("52%", g.pass.txtSld.text);
        // Passing level 1 opens the trial panel and not the prize; passing level 2 opens no trial.
        Assert.True(g.trial.gameObject.activeSelf);
        Assert.False(g.prize.gameObject.activeSelf);

        g.pass.btnNextLv.onClick.Invoke();
        Assert.Equal(20, H.Data.coinsCount);
        Assert.True(g.hud.gameObject.activeSelf && !g.pass.gameObject.activeSelf);
        Assert.Equal("关卡2", g.hud.txtLv.text);
    }

    [Fact]
    public void Pass_TripleRewardByAdAndBack()
    {
        Game g = Passed(2);
        H.Frames(12, 0.03f);
        Assert.False(g.trial.gameObject.activeSelf);
        g.pass.btnSanBei.onClick.Invoke();
        // btnSanBei pays three times the 20 round coins, 60, and starts the next round.
        Assert.Equal(60, H.Data.coinsCount);
        Assert.True(g.hud.gameObject.activeSelf);

        // The pass panel is reopened by hand only to reach its back button.
        g.pass.gameObject.SetActive(true);
        g.pass.btnBack.onClick.Invoke();
        Assert.True(g.main.gameObject.activeSelf && !g.hud.gameObject.activeSelf);
    }

    [Fact]
    public void Pass_FullBarOpensPrize_PacketPopsWhenSwitchedOn()
    {
        // Bar 95 plus the pass overflows: the text stops at 100%, the prize opens, the saved bar
        // resets to 0, and with red packets on the xjRed panel shows.
        Game g = Passed(3, 95, true);
        H.Frames(12, 0.03f);
        Assert.Equal("100%", g.pass.txtSld.text);
        Assert.True(g.prize.gameObject.activeSelf);
        Assert.Equal(0, H.Data.currentSld);
        Assert.True(g.red.gameObject.activeSelf);
        Assert.Equal(RedTypes.xjRed, g.red.redTypes);
    }

    [Fact]
    public void Prize_FirstLockedBagOrCoins_ClosingDrainsBar()
    {
        Game g = Passed(3, 95);
        // With all six packs owned and no ad loaded, the prize falls back to coins and the mark on
        // child 0 of btnVideoGet is hidden.
        for (int i = 0; i < 6; i++) H.Data.PackSkinList[i] = true;
        LyAds.adsLoaded = false;
        H.Frames(12, 0.03f);
        Assert.True(g.prize.ImgCoin.activeSelf && !g.prize.ImgPack.activeSelf);
        Assert.False(g.prize.btnVideoGet.transform.GetChild(0).gameObject.activeSelf);
        g.prize.btnVideoGet.onClick.Invoke();
        // Coins go from 0 to 300 because the 20 round coins were never collected.
        Assert.Equal(300, H.Data.coinsCount);
        Assert.False(g.prize.gameObject.activeSelf);
        // After the prize closes, the pass bar drains to 0% within 100 frames.
        H.Frames(100);
        Assert.Equal("0%", g.pass.txtSld.text);
        Assert.Equal(0f, g.pass.imgSld.fillAmount);

        // Freeing pack 4 and loading an ad makes the reopened prize offer that pack, which unlocks
        // it and pays no coins.
        H.Data.PackSkinList[4] = false;
        LyAds.adsLoaded = true;
        g.prize.gameObject.SetActive(true);
        Assert.True(g.prize.ImgPack.activeSelf && !g.prize.ImgCoin.activeSelf);
        g.prize.btnVideoGet.onClick.Invoke();
        Assert.True(H.Data.PackSkinList[4]);
        Assert.Equal(300, H.Data.coinsCount);
    }

    [Fact]
    public void TrialSkin_OffersFirstLockedSkinAndGivesItForAnHour()
    {
        H.Fresh();
        // Every car is owned and pack 1 already has a limit five minutes ahead, so the first pack
        // offered is pack 2.
        for (int i = 1; i < 6; i++) H.Data.CarSkinList[i] = true;
        H.Data.PackLimitTimeList[1] = System.DateTime.Now.AddMinutes(5).ToString();
        Game g = new Game().Start();
        g.trial.gameObject.SetActive(true);
        Assert.Equal(SkinType.pack, g.trial.skinType);
        Assert.Equal(2, g.trial.index);
        Assert.True(g.trial.RawImgPack.activeSelf && g.trial.PackShow.activeSelf && !g.trial.CarShow.activeSelf);
        // The trial wears pack 2 with a limit about an hour ahead; the 59 to 60 minute range
        // allows for time spent running.
        g.trial.btnShiYong.onClick.Invoke();
        Assert.Equal(2, H.Data.packID);
        Assert.InRange((System.DateTime.Parse(H.Data.PackLimitTimeList[2]) - System.DateTime.Now).TotalMinutes, 59, 60);
        Assert.False(g.trial.gameObject.activeSelf);

        for (int i = 1; i < 6; i++) H.Data.PackSkinList[i] = H.Data.PlayerSkinList[i] = true;
        // With every car, bag and player skin from index 1 up owned, ChackSkin finds nothing to
        // offer.
        Assert.False(g.trial.ChackSkin());
    }

    [Fact]
    public void Fail_RetryReplaysLevel_SkipByAdMovesOn()
    {
        Game g = Playing(4);
        // With isRevie already true, GameFail skips the revive panel and opens the fail panel.
        g.gameCol.isRevie = true;
        g.player.GameFail();
        // btnNext shows while an ad is ready; pressing it moves to level 5 and starts play.
        Assert.True(g.fail.btnNext.gameObject.activeSelf);
        g.fail.btnNext.onClick.Invoke();
        Assert.Equal(5, H.Data.currentLv);
        Assert.Equal("关卡5", g.hud.txtLv.text);
        Assert.True(g.gameCol.IsPlaying && !g.fail.gameObject.activeSelf);

        // Without an ad btnNext is hidden, and btnAgain replays level 5.
        LyAds.adsLoaded = false;
        g.player.GameFail();
        Assert.True(g.fail.gameObject.activeSelf);
        Assert.False(g.fail.btnNext.gameObject.activeSelf);
        g.fail.btnAgain.onClick.Invoke();
        Assert.Equal(5, H.Data.currentLv);
        Assert.True(g.gameCol.IsPlaying && !g.fail.gameObject.activeSelf);
    }

    [Fact]
    public void Session_TrialBagWornNextLevel_PanelsRunOnceWhenShownAgain()
    {
        Game g = Passed();
        for (int i = 1; i < 6; i++) H.Data.CarSkinList[i] = true;
        H.Frames(12, 0.03f);
        // No pack has a limit here, so the trial is pack 1, worn on level 2 as the only child of
        // packPos.
        g.trial.btnShiYong.onClick.Invoke();
        g.pass.btnNextLv.onClick.Invoke();
        H.Frames(1);
        Assert.Equal("Skins/Pack/1(Clone)", g.player.packPos.GetChild(0).name);
        Assert.Equal(1, g.player.packPos.childCount);

        g.gameCol.isRevie = true;
        g.player.GameFail();
        g.fail.btnAgain.onClick.Invoke();
        g.gameCol.isRevie = true;
        g.player.GameFail();
        // Only ads after this point are counted: btnNext opens exactly one and moves from level 2
        // to 3.
        LyAds.opened.Clear();
        g.fail.btnNext.onClick.Invoke();
        Assert.Equal(3, H.Data.currentLv);
        Assert.Single(LyAds.opened);

        for (int i = 0; i < 6; i++) H.Data.PackSkinList[i] = true;
        H.Data.currentSld = 95;
        Finish(g);
        H.Frames(12, 0.03f);
        // The first prize press pays coins; reopening and pressing again pays another 300, and
        // btnSanBei then adds the entry plus exactly once.
        g.prize.btnVideoGet.onClick.Invoke();
        g.prize.gameObject.SetActive(true);
        int coins = H.Data.coinsCount;
        g.prize.btnVideoGet.onClick.Invoke();
        Assert.Equal(coins + 300, H.Data.coinsCount);
        g.pass.btnSanBei.onClick.Invoke();
        Assert.Single(LyAds.opened, "plus");
    }

    [Fact]
    public void Revive_CountsDownTenRealSecondsThenFails()
    {
        Game g = Playing();
        // A first fail with revive unused opens the revive panel, counting from 10.
        g.player.GameFail();
        Assert.True(g.revive.gameObject.activeSelf);
        Assert.Equal("10", g.revive.txtJiShi.text);
        // The count runs with timeScale at 0: four 1 s frames, a revive press whose ad is not
        // watched to the end, five more frames leave 1, and the tenth opens the fail panel.
        Time.timeScale = 0;
        H.Frames(4, 1f);
        LyAds.watchToEnd = false;
        g.revive.btnRevive.onClick.Invoke();
        H.Frames(5, 1f);
        Assert.Equal("1", g.revive.txtJiShi.text);
        Assert.False(g.fail.gameObject.activeSelf);
        H.Frames(1, 1f);
        Assert.True(g.fail.gameObject.activeSelf && !g.revive.gameObject.activeSelf);

        g.fail.btnAgain.onClick.Invoke();
        // Clearing isRevie lets the next fail show revive again; btnRevive opens one ad and
        // btnNoRevive goes to the fail panel.
        g.gameCol.isRevie = false;
        g.player.GameFail();
        LyAds.opened.Clear();
        g.revive.btnRevive.onClick.Invoke();
        Assert.Single(LyAds.opened);
        g.revive.btnNoRevive.onClick.Invoke();
        Assert.True(g.fail.gameObject.activeSelf && !g.revive.gameObject.activeSelf);
    }

    [Fact]
    public void RedPacket_PausesOpensByAdPaysFromTableAndHoldsGuards()
    {
        Game g = Playing();
        var guard = g.Guard.GetComponent<YLZJ_EnemyCol>();
        // The guard is set chasing at its chase speed so the hold after the packet can be seen.
        guard.isFindPlayer = true;
        guard.speed = guard.zhuiSpeed;
        g.red.ActiveRedPanel(RedTypes.xjRed, g.hud.gameObject);
        // Opening the packet stops time; child 1 of RedPacketTypes is the one shown for xjRed.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(g.red.RedPacketTypes.GetChild(1).gameObject.activeSelf);
        g.red.btnOpen.onClick.Invoke();
        Assert.Contains("hongbao_game", LyAds.opened);
        Assert.True(g.opened.gameObject.activeSelf && !g.red.gameObject.activeSelf);
        // With the saved index at 0 the open pays 3.08 and raises the index to 1.
        Assert.Equal("3.08元", g.opened.txtMoney.text);
        Assert.Equal(1, H.Data.redPacket_Index);

        g.opened.btnClose.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        // After closing, the guard stays at 0 through 170 frames (about 2.83 s) and is back at
        // zhuiSpeed by 190 (about 3.17 s).
        Assert.Equal(0f, guard.speed);
        H.Frames(170);
        Assert.Equal(0f, guard.speed);
        H.Frames(20);
        Assert.Equal(guard.zhuiSpeed, guard.speed);
    }

    /// <summary>
    /// At index 41 a 5.00 total still gets 0.01; at 18.2 even index 0 gets only 0.01; 0.01 lifting
    /// the total to 19.505 switches packets off; at 19.6 nothing is paid and they switch off.
    /// </summary>
    [Theory]
    [InlineData(5f, 41, "0.01元", 5.01f, true)]
    [InlineData(18.2f, 0, "0.01元", 18.21f, true)]
    [InlineData(19.495f, 0, "0.01元", 19.505f, false)]
    [InlineData(19.6f, 0, "0.00元", 19.6f, false)]
    public void RedPacket_AmountRules(float money, int index, string shown, float total, bool stillOn)
    {
        Game g = Playing();
        H.Data.allMoney = money;
        H.Data.redPacket_Index = index;
        H.Data.isOpenRedPacket = true;
        g.opened.ActiveOpendRedPanel(RedTypes.xyRed);
        Assert.Equal(shown, g.opened.txtMoney.text);
        // Compared to three decimal places, since the totals are floats.
        Assert.Equal(total, H.Data.allMoney, 3);
        Assert.Equal(stillOn, H.Data.isOpenRedPacket);
    }
}
