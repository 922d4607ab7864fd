/*
 * Checks that game data survives a restart, that the settings toggles act on audio, PlayerPrefs
 * and saved data, and how timed skin unlocks and the time helpers behave. Restart clears the
 * singleton's stored manager, so the next H.Data read yields a different object, which the tests
 * then compare with the values from before.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>A new start of the game: a new DataManager reading the same folder.</summary>
    static YLZJ_GameData Restart()
    {
        // The non-public static field named instance is the only thing reset. If that field is
        // renamed, GetField returns null and SetValue throws a NullReferenceException.
        typeof(Singleton<YLZJ_DataManager>).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return H.Data;
    }

    [Fact]
    public void SavedGame_SurvivesRestart()
    {
        // Defaults are checked first: level 1, shake on, and only the first of six pack skins
        // unlocked.
        H.Fresh();
        YLZJ_GameData data = H.Data;
        Assert.Equal(1, data.currentLv);
        Assert.True(data.isShake);
        Assert.Equal(new[] { true, false, false, false, false, false }, data.PackSkinList);
        // One value of each stored kind is changed: an int, a list element, a date string and two
        // bools. A type lost in the save round trip shows up as a failed assert below.
        data.coinsCount = 1500;
        data.currentLv = 7;
        data.CarSkinList[3] = true;
        data.PlayerLimitTimeList[2] = DateTime.Now.AddHours(1).ToString();
        data.isShake = false;
        data.isFirstRedPacket = true;
        // The save must come before Restart; the asserts after it only pass if these edits reach
        // the saved data.
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();

        YLZJ_GameData again = Restart();
        Assert.NotSame(data, again);
        Assert.Equal(1500, again.coinsCount);
        Assert.Equal(7, again.currentLv);
        // A count of 6 shows the list keeps its full length across the round trip, not only the
        // touched index.
        Assert.Equal(6, again.CarSkinList.Count);
        Assert.True(again.CarSkinList[3]);
        // The deadline is stored as text from DateTime.ToString, so this compares the exact
        // string.
        Assert.Equal(data.PlayerLimitTimeList[2], again.PlayerLimitTimeList[2]);
        Assert.False(again.isShake);
        Assert.True(again.isFirstRedPacket);
    }

    [Fact]
    public void Settings_TogglesShowAndApplySoundMusicAndVibration()
    {
        H.Fresh();
        Game g = new Game().Start();
        // Index 0 is the music source, whose clip is "Audio/1". Index 1 is the sound source; the
        // volume asserts below tell them apart.
        AudioSource[] sources = AudioManager.Instance.gameObject.GetComponents<AudioSource>();
        Assert.Equal("Audio/1", sources[0].clip.name);
        g.main.btnSet.onClick.Invoke();
        Assert.True(g.set.gameObject.activeSelf);
        H.Frames(1);
        // Each toggle button shows child 0 while on and child 1 while off.
        Assert.True(g.set.btnYinYue.transform.GetChild(0).gameObject.activeSelf);

        // One click each turns sound, music and vibration off: both volumes drop to 0 and every
        // button swaps to child 1.
        g.set.btnYinLiang.onClick.Invoke();
        g.set.btnYinYue.onClick.Invoke();
        g.set.btnShake.onClick.Invoke();
        Assert.Equal(0f, sources[1].volume);
        Assert.Equal(0f, sources[0].volume);
        foreach (var b in new[] { g.set.btnYinLiang, g.set.btnYinYue, g.set.btnShake })
            Assert.True(!b.transform.GetChild(0).gameObject.activeSelf && b.transform.GetChild(1).gameObject.activeSelf);
        // No SaveByJson call comes before this restart, yet it reads isShake false, so the
        // vibration toggle writes the saved data itself.
        Assert.False(Restart().isShake);

        // The music button is still off after closing and reopening the panel, and PlayerPrefs
        // holds 0 under the sound volume key.
        g.set.btnClose.onClick.Invoke();
        g.main.btnSet.onClick.Invoke();
        Assert.False(g.set.btnYinYue.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0f, PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs));

        // A second music click sets the volume back to 1 and stores 1 under the music key.
        g.set.btnYinYue.onClick.Invoke();
        Assert.Equal(1f, sources[0].volume);
        Assert.Equal(1f, PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs));
    }

    [Fact]
    public void LimitTimeSkin_OneHourUnlockDeadlineRemainingAndExpiry()
    {
        H.Fresh();
        LimitTimeMgr mgr = Singleton<LimitTimeMgr>.Instance;
        // CheckVideoSkin turns true only once a deadline has passed, as the end of this test
        // shows. With no deadline, and with a fresh one, it is false.
        Assert.False(mgr.CheckVideoSkin("car3"));
        mgr.SetVideoSkinTime("car3");
        // SetVideoSkinTime opens a 3600 s window: the time left reads 3600 at precision 0, and the
        // deadline lies 59 to 60 minutes ahead.
        Assert.Equal(3600f, mgr.GetVideoSkinTime("car3"), 0);
        Assert.InRange((mgr.GetVideoSkinDeadline("car3") - DateTime.Now).TotalMinutes, 59, 60);
        Assert.False(mgr.CheckVideoSkin("car3"));
        // Both getters give seconds left in the range 3590 to 3600. GetRemainingTime formats them
        // as minutes and seconds, so 3595 s gives "59:55" and exactly 3600 gives "60:00".
        Assert.InRange(mgr.GetVideoSkinTime("car3"), 3590, 3600);
        Assert.InRange(mgr.GetTime("car3"), 3590, 3600);
        Assert.Matches("^(59:5[0-9]|60:00)$", mgr.GetRemainingTime("car3"));

        // A deadline one second in the past, written in the same ToString form, expires the skin:
        // the check turns true and the time left is 0.
        mgr.SetVideoSkinDeadline("car3", DateTime.Now.AddSeconds(-1).ToString());
        Assert.True(mgr.CheckVideoSkin("car3"));
        Assert.Equal(0f, mgr.GetVideoSkinTime("car3"));
    }

    [Fact]
    public void TrialRule_RunningUntilItsEndThenOver()
    {
        DateTime now = DateTime.Now;
        // GetBetweenSec(a, b) gives a minus b in seconds. Now against one minute later is
        // negative; 90 s later against now is exactly 90.
        Assert.True(TimeTools.GetBetweenSec(now, now.AddMinutes(1)) < 0);
        // The default second CarLimitTimeList entry parses to a date before now.
        Assert.True(TimeTools.GetBetweenSec(now, DateTime.Parse(new YLZJ_GameData().CarLimitTimeList[1])) > 0);
        Assert.Equal(90f, TimeTools.GetBetweenSec(now.AddSeconds(90), now));
        // FormatTwoTime writes two-digit minutes and seconds with no hour field: 65 gives "01:05"
        // and 3600 gives "60:00".
        Assert.Equal("01:05", TimeTools.FormatTwoTime(65));
        Assert.Equal("60:00", TimeTools.FormatTwoTime(3600));
    }
}
