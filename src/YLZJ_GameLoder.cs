/*
 * Persistent boot loader. Awake forces portrait mode, initialises the SDK, frame rate and default
 * rank info, then requests a remote switch from a URL built from the project id. The switch sets
 * isOpenRedPacket and the saved red-packet flag. After the request, the game scene loads
 * asynchronously, and Update mirrors a 0–100 counter to a slider and text. A failed rank upload
 * retries every 60 seconds, and the Android back key opens the SDK exit dialog.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using LitJson;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UsingAdMob;

public class YLZJ_GameLoder : MonoBehaviour
{
    /// <summary>
    /// Set from the switch response; it is true only when the data field is exactly "1".
    /// </summary>
    public static bool isOpenRedPacket = false;
    /// <summary>
    /// Built in Init as Const switchUrl followed by the project id.
    /// </summary>
    string _url;

    string projectID;
    //滑动条
    public Slider _proSlider;
    public Text txtLoad;
    //异步对象
    AsyncOperation _async;
    //当前进度值
    int _currProgress;
 
    #region 实现转圈圈，提示用户，资源正在加载中

    //旋转速度
    float delaty = 0.3f;
    #endregion 
    public static GameObject uiObj;

    YLZJ_GameData gameData;
    string scenceName;





    private void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        // 设定跳转场景时，此物体不会被删除
        DontDestroyOnLoad(this);
        // Init runs in both branches; a failed signature check only adds a toast.
        if (lygame.LyGames.checkSignature())
        {
            Init();
            print("SDK 初始化");
        }
        else
        {
            Init();
            lygame.LyGames.showToast("签名无效");
        }

    }
    void Start()
    {
        // By the time Start runs, GetText is waiting on its download, so this reset happens before
        // LoadScene uses these fields.
        _currProgress = 0;
        _async = null;
    }

    void Init()
    {
        
        lygame.SdkLoader.init();
        // vSync is off so that targetFrameRate takes effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 120;
        projectID = lygame.LyGames.getPrjectId();
        _url = Singleton<Const>.Instance.switchUrl + projectID;
        Debug.Log(projectID);
        InitRank();
        // Started by name; GetText starts LoadScene the same way when it finishes.
        StartCoroutine("GetText");
        
    }



    void LoadNextScence()
    {
        //切换场景
        SceneManager.LoadScene("YLZJGameScence");
        
       

    }
   
    /// <summary>
    /// Shape of the switch response; only data is read.
    /// </summary>
    public struct ResultObj
    {
        public string code;
        public string data;
    }

    #region Rank
    void InitRank()
    {

        // The integer Random.Range excludes its maximum, so guest names end in 1000 to 9998.
        lygame.UserInfo userInfo = new lygame.UserInfo
        {
            userName = "游客" + UnityEngine.Random.Range(1000, 9999),
            sex = 1,
            headImgUrl = 1 + "",
            score_all = 0 + "",
            score_week = 0 + ""
        };
        lygame.GameRank.setDefaultUserInfo(Singleton<Const>.Instance.modeId, userInfo);
        // A non-zero retcode schedules InitRank again after 60 seconds, which also rebuilds the
        // default guest with a new random name; no retry limit applies.
        lygame.GameRank.updateRankInfo(Singleton<Const>.Instance.modeId, "all", (int retcode) =>
        {
            Debug.Log("UpdateRankInfo retCode: " + retcode);
            if (retcode != 0)
            {
                //如果 retCode不为 0 ，上传积分失败，1分钟后重试
                StartCoroutine(UpdateRankInfoDelay());
            }
        });
    }
    IEnumerator UpdateRankInfoDelay()
    {
        yield return new WaitForSeconds(60f);
        InitRank();
    }
    #endregion
    #region Game Event
    /// <summary>
    /// The process quits only when the user confirms in the SDK dialog.
    /// </summary>
    public void OnGameExit()
    {
        //调用游戏退出接口
        lygame.LyGames.openExitGame((bool isConfirmExit) =>
        {
            //弹出是否退出框的回调  isConfirmExit=true 为确认退出游戏，退出进程
            if (isConfirmExit)
            {
                Application.Quit();
            }
        });
    }

    #endregion
    #region 异步加载
    /// <summary>
    /// 异步加载
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadScene()
    {
        //异步加载场景
        _async = SceneManager.LoadSceneAsync("YLZJGameScence");
        //是否可以打乱加载出来的对象，为false禁止使用
        _async.allowSceneActivation = false;

        // With activation held back, async progress stops at 0.9. The counter climbs one step per
        // frame toward progress×100, so progress 0.45 takes it to 45 over 45 frames. After 0.9 it
        // climbs on to 100, then activation is allowed.
        int targetProgress;
        //当异步的进度值 小于 0.9 的时候
        while (_async.progress < 0.9f)
        {
            //当前加载进度
            targetProgress = (int)(_async.progress * 100);

            //判断当前进度值小于滑动条的值时，显示动画
            while (_currProgress < targetProgress)
            {
                _currProgress++;
                yield return new WaitForEndOfFrame();
            }
            yield return null;

        }

        //当物体全部加载完成之后
        targetProgress = 100;
        //设置滑动条的差值
        while (_currProgress < targetProgress)
        {
            _currProgress++;
            yield return new WaitForEndOfFrame();
        }

        //场景跳转
        _async.allowSceneActivation = true;
    }
    /// <summary>
    /// Each frame the counter goes to the slider as a fraction and to the text as a percentage; 37
    /// shows 0.37 and "37%".
    /// </summary>
    void Update()
    {
        //Android退出游戏判断
        if (Application.platform == RuntimePlatform.Android)
        {

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnGameExit();
            }
        }
        //加载界面
        _proSlider.value = _currProgress / 100f;
        txtLoad.text = "加载中。。。" + _currProgress + "%";
  
    }
    IEnumerator GetText()
    {

        // The coroutine resumes once the download finishes or fails.
        WWW getData = new WWW(_url);   //创建WWW对象
        //获取数据
        yield return getData;               //等待，不然网取不到数据

        // On a network error, no flag changes and control falls through to start LoadScene below.
        if (getData.error != null) //判断是否成功获取了数据
        {
            Debug.Log(getData.error);
        }

        else //成功获取了数据
        {
            ResultObj result;
            try
            {
                result = JsonConvert.DeserializeObject<ResultObj>(getData.text);
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                // A body that is not the switch JSON counts as a request error: the flags stay as
                // they were and the scene still loads.
                Debug.Log(e.Message);
                StartCoroutine("LoadScene");
                yield break;
            }
            Debug.Log(result.data);    //打印show参数
            // Any value other than "0" or "1", null included, leaves the flag false.
            if (result.data == "0")
            {
                isOpenRedPacket = false;
            }else if(result.data=="1")
            {
                isOpenRedPacket = true;
            }else
            {
                isOpenRedPacket = false;
            }
            // The saved flag also needs allMoney below Const maxMoney; allMoney equal to maxMoney
            // stores false even when the switch is on.
            if(Singleton<YLZJ_DataManager>.Instance.data.allMoney<Singleton<Const>.Instance.maxMoney&&isOpenRedPacket)
            {
                Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket = true;
            }
            else
            {
                Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket = false;
            }
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        }
        // Reached after both error and success, so the scene loads either way.
        StartCoroutine("LoadScene");
    }
    #endregion
}
