// The start: the host's part of running the game's first scene. It starts the switch server stand-in,
// points Const's switch URL at it, builds the loader scene's objects (a GameObject with YLZJ_GameLoder,
// its Slider and Text), runs frames, and prints what the player would see.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

string switchValue = args.Length > 0 ? args[0] : "1";
UnityHost.Reset(Path.Combine(Path.GetTempPath(), "ylzj-example"));
using var server = new SwitchServer(switchValue);
Singleton<Const>.Instance.switchUrl = server.Url;

var root = new GameObject("GameLoder");
root.SetActive(false);
var loader = root.AddComponent<YLZJ_GameLoder>();
loader._proSlider = new GameObject("Slider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
loader.txtLoad = new GameObject("txtLoad", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
root.SetActive(true);

string shown = null;
for (int frame = 0; frame < 2000 && SceneManager.GetActiveScene().name != "YLZJGameScence"; frame++)
{
    UnityHost.Frame(1f / 60);
    if (loader.txtLoad.text != shown) Console.WriteLine(shown = loader.txtLoad.text);
    Thread.Sleep(2);
}
Console.WriteLine("toast: " + lygame.LyGames.lastToast);
Console.WriteLine("switch: YLZJ_GameLoder.isOpenRedPacket = " + YLZJ_GameLoder.isOpenRedPacket
    + ", saved isOpenRedPacket = " + Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket);
Console.WriteLine("active scene: " + SceneManager.GetActiveScene().name);
