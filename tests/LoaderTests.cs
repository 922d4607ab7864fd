/*
 * Starts YLZJ_GameLoder against a SwitchServer that answers a given body, then advances frames
 * until YLZJGameScence is the active scene. Before any frame runs, start-up sets portrait
 * orientation, shows a toast and logs a rank update. The body decides isOpenRedPacket, both the
 * static loader flag and the saved flag; allMoney at maxMoney holds the saved flag off. Failed or
 * unreadable replies leave both flags unchanged, and the scene still loads.
 */
using System.Threading;
using lygame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoaderTests
{
    static YLZJ_GameLoder StartLoader(string switchUrl)
    {
        // The URL, slider and text are all set before the object is activated at the end, so
        // whatever runs on activation finds them in place.
        Singleton<Const>.Instance.switchUrl = switchUrl;
        GameObject go = H.Obj("GameLoder", null);
        var loader = go.AddComponent<YLZJ_GameLoder>();
        loader._proSlider = H.Ui("Slider", go.transform, typeof(Slider)).GetComponent<Slider>();
        loader.txtLoad = H.Ui("txtLoad", go.transform, typeof(Text)).GetComponent<Text>();
        go.SetActive(true);
        return loader;
    }

    static void RunUntilLoaded()
    {
        // Up to 3000 frames of 1/60 s, about 50 simulated seconds, with a 1 ms real sleep each so
        // the HTTP exchange can progress in wall time. The loop ends early once the scene
        // switches; callers assert the scene themselves.
        for (int i = 0; i < 3000 && SceneManager.GetActiveScene().name != "YLZJGameScence"; i++)
        {
            UnityHost.Frame(1f / 60);
            Thread.Sleep(1);
        }
    }

    [Theory]
    [InlineData("1", true)]
    [InlineData("0", false)]
    [InlineData("2", false)]
    public void Start_ReadsSwitchFromServerAndLoadsGameScene(string value, bool on)
    {
        H.Fresh();
        using var server = new SwitchServer(value);
        YLZJ_GameLoder loader = StartLoader(server.Url);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal("签名无效", LyGames.lastToast);
        Assert.NotNull(GameRank.getDefaultUserInfo(Singleton<Const>.Instance.modeId));
        Assert.Contains("UpdateRankInfo retCode: 0", UnityHost.Log);

        RunUntilLoaded();

        Assert.Equal("YLZJGameScence", SceneManager.GetActiveScene().name);
        // The load ends at 100% text and a full slider.
        Assert.Equal("加载中。。。100%", loader.txtLoad.text);
        Assert.Equal(1f, loader._proSlider.value);
        Assert.Equal(on, YLZJ_GameLoder.isOpenRedPacket);
        Assert.Equal(on, H.Data.isOpenRedPacket);
        H.Frames(1);
        // Unity's overloaded != reports a destroyed object as null, so this shows the loader
        // survived the scene load.
        Assert.True(loader != null, "the loader survives the scene load");
    }

    [Fact]
    public void Start_SwitchOnButMoneyAtCap_SavesPacketsOff()
    {
        H.Fresh();
        // With money at the cap, the static flag follows the server's "1", but the saved flag
        // stays off.
        H.Data.allMoney = Singleton<Const>.Instance.maxMoney;
        using var server = new SwitchServer("1");
        StartLoader(server.Url);
        RunUntilLoaded();
        Assert.True(YLZJ_GameLoder.isOpenRedPacket);
        Assert.False(H.Data.isOpenRedPacket);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Start_FailedRequestOrUnreadableBody_LeavesFlagsAndStillLoads(bool answers)
    {
        H.Fresh();
        YLZJ_GameLoder.isOpenRedPacket = true;
        H.Data.isOpenRedPacket = true;
        // The body is not valid JSON. When answers is false the server is disposed before the
        // loader starts, so the request fails instead of returning the bad body.
        using var server = new SwitchServer("0\" not json");
        string url = server.Url;
        if (!answers) server.Dispose();
        StartLoader(url);
        RunUntilLoaded();
        Assert.Equal("YLZJGameScence", SceneManager.GetActiveScene().name);
        Assert.True(YLZJ_GameLoder.isOpenRedPacket);
        Assert.True(H.Data.isOpenRedPacket);
    }

    [Fact]
    public void BackKeyOnAndroid_OpensExitDialogAndConfirmedExitQuits()
    {
        H.Fresh();
        Application.platform = RuntimePlatform.Android;
        // This URL points at a port that is not served here; the test only needs the loader
        // running.
        StartLoader("http://127.0.0.1:1/");
        UnityHost.PressKey(KeyCode.Escape);
        H.Frames(1);
        // Escape does not quit while confirmExit is false; after confirmExit is set, the second
        // Escape quits.
        Assert.False(UnityHost.QuitRequested);
        LyGames.confirmExit = true;
        UnityHost.PressKey(KeyCode.Escape);
        H.Frames(1);
        Assert.True(UnityHost.QuitRequested);
    }
}
