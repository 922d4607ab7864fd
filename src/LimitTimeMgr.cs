/*
 * Tracks time-limited skins in PlayerPrefs under two keys per skin: "LimitSkin_" plus the name
 * holds a deadline date string, and "LimitTime_" plus the name holds a seconds count.
 * SetVideoSkinTime(name) opens a one-hour window by writing both keys. CheckVideoSkin parses the
 * deadline, reports whether it has passed, and refreshes the stored seconds.
 */
using System;
using UnityEngine;

//限时皮肤管理器
public class LimitTimeMgr : Singleton<LimitTimeMgr>
{

    public void SetVideoSkinTime(string skinName)
    {
        DateTime _now = DateTime.Now;
        DateTime _add = _now.AddHours(1);

        // Saves the absolute value of the seconds TimeTools.GetBetweenSec gives for the one-hour
        // span.
        PlayerPrefs.SetFloat("LimitTime_" + skinName, Math.Abs(TimeTools.GetBetweenSec(_now, _add)));

        // The date is written in the current culture's format, which DateTime.Parse reads back in
        // GetVideoSkinDeadline.
        PlayerPrefs.SetString("LimitSkin_" + skinName, _add.ToString());
    }

    public void SetVideoSkinTime(string skinName, float sec)
    {
        PlayerPrefs.SetFloat("LimitTime_" + skinName, sec);
    }

    public void SetVideoSkinDeadline(string skinName, string time)
    {
        PlayerPrefs.SetString("LimitSkin_" + skinName, time);
    }

    public DateTime GetVideoSkinDeadline(string skinName)
    {
        // Parse throws on a missing or unparsable date, so CheckVideoSkin checks HasKey and empty
        // first.
        return DateTime.Parse(PlayerPrefs.GetString("LimitSkin_" + skinName));
    }

    public float GetVideoSkinTime(string skinName)
    {
        if (PlayerPrefs.HasKey("LimitTime_" + skinName))
        {
            return PlayerPrefs.GetFloat("LimitTime_" + skinName);
        }
        return 0;
    }

    public bool CheckVideoSkin(string skinName)
    {
        float seconds = 0;

        //如果存在规则（避免使用其他未检查规则）
        if (PlayerPrefs.HasKey("LimitSkin_" + skinName))
        {
            if (PlayerPrefs.GetString("LimitSkin_" + skinName) != string.Empty)
            {
                //获取规则时间
                DateTime _deadLine = GetVideoSkinDeadline(skinName);

                Debug.Log(_deadLine);

                //判断时间是否超过现在时间(如果小于-->超出时限)
                if (_deadLine < DateTime.Now)
                {
                    // Past the deadline, the seconds drop to 0 and true reports the limit as over.
                    SetVideoSkinTime(skinName, 0);
                    return true;
                }
                else
                {
                    // Still running, so the remaining seconds are cached for GetVideoSkinTime.
                    seconds = TimeTools.GetBetweenSec(_deadLine, DateTime.Now);
                    SetVideoSkinTime(skinName, seconds);

                    return false;
                }
            }
            return false;
        }
        return false;
    }

    public string GetRemainingTime(string skinName)
    {
        DateTime _deadLine = GetVideoSkinDeadline(skinName);
        // Seconds are truncated to int before formatting.
        return TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(_deadLine, DateTime.Now));
    }

    public float GetTime(string skinName)
    {
        DateTime _deadLine = GetVideoSkinDeadline(skinName);
        return TimeTools.GetBetweenSec(_deadLine, DateTime.Now);
    }



    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
