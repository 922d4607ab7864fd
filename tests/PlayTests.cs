/*
 * Plays levels through Game().Start().Play(). Moving pulls items into the bag, which raises score
 * and sld; a red packet pickup opens a panel; a guard catch leads to revive or fail; the car ends
 * the level only from sld 0.6. BackMain and NextLv rebuild the level. Playing starts a run from
 * fresh data; tests that need packets on set the static flag before Start instead.
 */
using System.Linq;
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static Game Playing()
    {
        H.Fresh();
        return new Game().Start().Play();
    }

    [Fact]
    public void Moving_PullsItemsIntoBag_ScoresAndRaisesSld_StoppingHides()
    {
        Game g = Playing();
        g.Move(0, 1, 30);
        g.Stop();
        // Each of the 10 items is worth 2 points and 0.1 of sld: with 3 left, the score is 14 and
        // sld is 0.7.
        int left = g.gameCol.Absorbables.Cast<Transform>().Count(t => !t.GetComponent<YLZJ_AbsorbableCol>().isBeUsed);
        Assert.InRange(left, 1, 9);
        Assert.Equal((10 - left) * 2, g.gameCol.CurrentScore);
        Assert.Equal((10 - left) / 10f, g.gameCol.sld, 3);
        Assert.True(LyGames.vibrations > 0);
        Text score = Object.FindObjectOfType<YLZJ_TxtScoreCol>().GetComponent<Text>();
        // The newest floating text shows a single item's "$+2".
        Assert.Equal("$+2", score.text);
        H.Frames(30);
        // After stopping and 30 frames, every item left is coloured yellow.
        Assert.All(g.gameCol.Absorbables.Cast<Transform>(), t => Assert.Equal(Color.yellow, t.GetComponent<Renderer>().material.color));
        // A stopped player is not moving, has a trigger collider, shows the box object and has Dun
        // set; moving again clears Dun.
        Assert.False(g.player.isMove);
        Assert.True(g.player.GetComponent<Collider>().isTrigger);
        Assert.True(g.player.xiangZiAnimator.gameObject.activeSelf);
        Assert.True(g.player.playerAnimator.GetBool("Dun"));

        g.Move(0, 1, 60);
        Assert.False(g.player.playerAnimator.GetBool("Dun"));
        g.Stop();
        // The second, longer move collects everything: sld is exactly 1, Absorbables is empty and
        // the score text is back to inactive.
        H.Frames(60);
        Assert.Equal(1f, g.gameCol.sld);
        Assert.Equal(0, g.gameCol.Absorbables.childCount);
        Assert.False(score.gameObject.activeSelf);
    }

    [Fact]
    public void RedPacketPickup_OpensRedPacket_CameraFollows()
    {
        H.Fresh();
        YLZJ_GameLoder.isOpenRedPacket = true;
        Game g = new Game().Start().Play();
        g.player.transform.position = new Vector3(0, 0, -27);
        g.Move(0, -1, 20);
        // The camera stays within 0.1 of the player offset by (0, 10, -8).
        Assert.InRange(Vector3.Distance(g.player.transform.position + new Vector3(0, 10, -8), Camera.main.transform.position), 0, 0.1f);
        Transform hb = g.gameCol.Absorbables.parent.Find("HBs").GetChild(0);
        // By 14 frames the packet has shrunk below half scale. By 30 frames the red panel opens as
        // xjRed with timeScale 0, which pauses the game.
        H.Frames(14);
        Assert.True(hb.localScale.x < 0.5f, "the pickup shrinks into the bag, pulled in once");
        H.Frames(16);
        Assert.True(g.red.gameObject.activeSelf);
        Assert.Equal(RedTypes.xjRed, g.red.redTypes);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void RedPacketPickup_HiddenWhileSwitchOff()
    {
        Game g = Playing();
        // With the switch off, the whole HBs group is inactive.
        Assert.False(g.gameCol.Absorbables.parent.Find("HBs").gameObject.activeSelf);
    }

    static void WalkIntoGuard(Game g)
    {
        // Moving left for 90 frames from x -34 leads the player into the guard.
        g.player.transform.position = new Vector3(-34, 0, 0);
        g.Move(-1, 0, 90);
    }

    [Fact]
    public void Guard_ChasesMovingPlayer_CatchOpensReviveThenFail()
    {
        Game g = Playing();
        WalkIntoGuard(g);
        var guard = g.Guard.GetComponent<YLZJ_EnemyCol>();
        // The guard spots the player and moves at zhuiSpeed. The catch stops play and opens
        // revive, not fail.
        Assert.True(guard.isFindPlayer);
        Assert.Equal(guard.zhuiSpeed, guard.speed);
        Assert.False(g.gameCol.IsPlaying);
        Assert.True(g.revive.gameObject.activeSelf);
        Assert.False(g.fail.gameObject.activeSelf);

        // Reviving resumes play and hides the guard.
        g.revive.btnRevive.onClick.Invoke();
        Assert.True(g.gameCol.IsPlaying);
        Assert.False(g.Guard.activeSelf);
        Assert.False(g.revive.gameObject.activeSelf);

        // Once isRevie is true after NextLv, a second catch goes straight to fail.
        g.gameCol.NextLv();
        H.Frames(1);
        g.gameCol.isRevie = true;
        WalkIntoGuard(g);
        Assert.True(g.fail.gameObject.activeSelf);
        Assert.False(g.revive.gameObject.activeSelf);
    }

    [Fact]
    public void Guard_WithoutReviveAd_CatchOpensFail()
    {
        Game g = Playing();
        // With no ad loaded, the catch skips revive.
        LyAds.adsLoaded = false;
        WalkIntoGuard(g);
        Assert.True(g.fail.gameObject.activeSelf);
        Assert.False(g.revive.gameObject.activeSelf);
    }

    [Fact]
    public void Guard_DoesNotCatchHidingPlayer()
    {
        Game g = Playing();
        var guard = g.Guard.GetComponent<YLZJ_EnemyCol>();
        // At x -39 the guard never finds the player; even when forced to chase for 60 frames, it
        // does not catch.
        g.player.transform.position = new Vector3(-39, 0, 0);
        H.Frames(60);
        Assert.False(guard.isFindPlayer);
        guard.isFindPlayer = true;
        guard.speed = guard.zhuiSpeed;
        H.Frames(60);
        Assert.True(g.gameCol.IsPlaying);
        Assert.False(g.revive.gameObject.activeSelf || g.fail.gameObject.activeSelf);
    }

    [Fact]
    public void Car_DrivesOffAndOpensPassOnlyFromSixtyPercent()
    {
        Game g = Playing();
        // Reaching the car at x 27 with a low sld neither ends play nor opens pass.
        g.player.transform.position = new Vector3(27, 0, 0);
        g.Move(1, 0, 60);
        Assert.True(g.gameCol.IsPlaying);
        Assert.False(g.pass.gameObject.activeSelf);

        g.Stop();
        g.player.transform.position = Vector3.zero;
        g.Move(0, 1, 60);
        g.Stop();
        // Once sld is at least 0.6, the same drive opens pass, hides the HUD and player, and the
        // car ends at x 40 after 150 frames.
        Assert.True(g.gameCol.sld >= 0.6f);
        g.player.transform.position = new Vector3(27, 0, 0);
        g.Move(1, 0, 60);
        Assert.True(g.pass.gameObject.activeSelf);
        Assert.False(g.hud.gameObject.activeSelf);
        Assert.False(g.player.gameObject.activeSelf);
        H.Frames(150);
        Assert.Equal(40f, g.gameCol.Car.transform.position.x, 3);
    }

    [Fact]
    public void NextLvAndBackMain_RebuildLevelAndSwitchPanels()
    {
        Game g = Playing();
        g.Move(0, 1, 60);
        g.Stop();
        Assert.True(g.gameCol.CurrentScore > 0);
        // BackMain rebuilds the level: 10 items, zero sld and score, the main panel shown and the
        // player at the origin.
        g.gameCol.BackMain();
        H.Frames(1);
        Assert.Equal(10, g.gameCol.Absorbables.childCount);
        Assert.Equal(0f, g.gameCol.sld);
        Assert.Equal(0, g.gameCol.CurrentScore);
        Assert.True(g.main.gameObject.activeSelf);
        Assert.False(g.hud.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, g.player.transform.position);

        // NextLv starts play again with the HUD showing after one frame.
        g.gameCol.NextLv();
        H.Frames(1);
        Assert.True(g.hud.gameObject.activeSelf);
        Assert.False(g.main.gameObject.activeSelf);
        Assert.True(g.gameCol.IsPlaying);
    }
}
