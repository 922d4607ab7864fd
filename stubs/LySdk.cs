// Stand-in for the ad and platform SDK (lygame). Ads, sign-in and rank are services that are not
// rebuilt: the host's settings say whether ads are loaded and watched to the end; the signature check
// always refuses.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSucces);
    public delegate void OnAdCloseCallback(bool isReward);

    public static class LyAds
    {
        /// <summary>Host settings: ads are loaded; the viewer watches a rewarded ad to the end.</summary>
        public static bool adsLoaded = true, watchToEnd = true;
        /// <summary>The name of every ad opened, in order.</summary>
        public static readonly List<string> opened = new List<string>();

        public static bool isAdReady(string adName) => adsLoaded;

        public static void openAd(string adName, OpenAdResultCallback result = null, OnAdCloseCallback close = null)
        {
            opened.Add(adName);
            result?.Invoke(adsLoaded);
            close?.Invoke(adsLoaded && watchToEnd);
        }

        internal static void ResetAll()
        {
            adsLoaded = watchToEnd = true;
            opened.Clear();
        }
    }

    public struct SafeInsets
    {
        public int left, top, right, bottom;
    }

    public static class LyGames
    {
        /// <summary>Host settings.</summary>
        public static string projectId = "ylzj";
        public static SafeInsets safeInsets;
        public static bool confirmExit;
        public static string lastToast;
        public static int vibrations;

        public static bool checkSignature() => false;
        public static string getPrjectId() => projectId;
        public static SafeInsets getSafeInsets() => safeInsets;

        public static void showToast(string message)
        {
            lastToast = message;
            Debug.Log("[toast] " + message);
        }

        public static void vibrate(long milliseconds, int amplitude) => vibrations++;
        public static void openExitGame(Action<bool> callback) => callback(confirmExit);

        internal static void ResetAll()
        {
            projectId = "ylzj"; safeInsets = default; confirmExit = false; lastToast = null; vibrations = 0;
        }
    }

    public static class SdkLoader
    {
        public static bool initialized;
        public static void init() => initialized = true;
    }

    public class UserInfo
    {
        public string userName, headImgUrl, score_all, score_week;
        public int sex;
    }

    public static class GameRank
    {
        internal static readonly Dictionary<string, UserInfo> users = new Dictionary<string, UserInfo>();

        public static void setDefaultUserInfo(string modeId, UserInfo userInfo) => users[modeId] = userInfo;
        public static UserInfo getDefaultUserInfo(string modeId) => users.TryGetValue(modeId, out UserInfo u) ? u : null;

        /// <summary>Answers 0 when the mode has a default user, else an error code.</summary>
        public static void updateRankInfo(string modeId, string rankType, Action<int> callback) => callback(users.ContainsKey(modeId) ? 0 : -1);
    }
}
