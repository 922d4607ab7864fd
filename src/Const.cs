/*
 * Holds game-wide constants on one shared singleton: mode id, money cap, ad slot names, top level
 * and a switch-service address with an open game= parameter.
 */
using System.Collections.Generic;
public class Const : Singleton<Const>
{
    public string modeId = "sqdzz";
    public float maxMoney = 19.2f;
    public List<string> AdList = new List<string>() { "banner", "fail", "win", "revive", "skip", "unlock", "plus", "buff" };
    public int maxLV = 35;
    public string switchUrl = "https://switch-service.example/lwgame/get_game_switch?game=";
    protected override void Init()
    {

    }

    protected override void UnInit()
    {

    }
}
