using System;
using System.Collections.Generic;

/// <summary>
/// The saved game. Skin 0 of each kind is owned; every skin has a trial end time that DateTime.Parse
/// reads, in the past for a new game, so no trial is running.
/// </summary>
[Serializable]
public class YLZJ_GameData
{
    public int coinsCount;
    public int currentLv = 1;
    public int currentSld;
    public float allMoney;
    public int redPacket_Index;
    public int carID;
    public int packID;
    public int playerID;
    public bool isOpenRedPacket;
    public bool isFirstRedPacket;
    public bool isShake = true;

    public List<bool> CarSkinList = SkinList(6);
    public List<bool> PackSkinList = SkinList(6);
    public List<bool> PlayerSkinList = SkinList(6);

    public List<string> CarLimitTimeList = LimitTimeList(6);
    public List<string> PackLimitTimeList = LimitTimeList(6);
    public List<string> PlayerLimitTimeList = LimitTimeList(6);

    static List<bool> SkinList(int count)
    {
        List<bool> list = new List<bool>();
        for (int i = 0; i < count; i++)
        {
            list.Add(i == 0);
        }
        return list;
    }

    static List<string> LimitTimeList(int count)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < count; i++)
        {
            list.Add(DateTime.MinValue.ToString());
        }
        return list;
    }
}
