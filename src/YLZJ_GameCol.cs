using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level controller: builds the level for data.currentLv in place (no scene reload) and tracks the
/// share of its items already taken in sld.
/// </summary>
public class YLZJ_GameCol : MonoSingleton<YLZJ_GameCol>
{
    public GameObject player;
    public Transform CarPos;
    public GameObject Car;
    public Transform Absorbables;
    public List<GameObject> Enemys = new List<GameObject>();
    public Camera UICamera;
    public bool IsPlaying;
    public bool IsStopZhui;
    public bool isRevie;
    public float sld;
    public int CurrentScore;

    private YLZJ_GameData data;
    private GameObject level;
    private int absorbableCount;

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }

    private void Start()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        LoadLevel();
        ChangePlayer();
    }

    private void Update()
    {
        int left = 0;
        foreach (Transform item in Absorbables)
        {
            if (!item.GetComponent<YLZJ_AbsorbableCol>().isBeUsed)
            {
                left++;
            }
        }
        sld = absorbableCount == 0 ? 0 : 1 - (float)left / absorbableCount;
    }

    public void NextLv()
    {
        Rebuild();
        // Shown afresh, so the HUD reads the new level.
        MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);
        MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(true);
        MonoSingleton<YLZJ_MainPanelCol>.Instance.gameObject.SetActive(false);
    }

    public void BackMain()
    {
        Rebuild();
        MonoSingleton<YLZJ_MainPanelCol>.Instance.gameObject.SetActive(true);
        MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the level again with the saved bag and character on, as a freshly loaded scene does.
    /// </summary>
    private void Rebuild()
    {
        LoadLevel();
        ChangePlayer();
        player.GetComponent<YLZJ_PlayerCol>().ChangePack();
    }

    /// <summary>
    /// Swaps the player's model (playerAnimator's object) for the chosen character skin.
    /// </summary>
    public void ChangePlayer()
    {
        YLZJ_PlayerCol playerCol = player.GetComponent<YLZJ_PlayerCol>();
        Destroy(playerCol.playerAnimator.gameObject);
        playerCol.playerAnimator = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPlayerSkin(data.playerID), player.transform).GetComponent<Animator>();
    }

    /// <summary>
    /// The level prefab holds Absorbables (the items), Enemys (the guards), HBs (red-packet pickups),
    /// CarPos and PlayerPos.
    /// </summary>
    private void LoadLevel()
    {
        if (level != null)
        {
            level.SetActive(false);
            Destroy(level);
        }
        level = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadLevel((data.currentLv - 1) % Singleton<Const>.Instance.maxLV + 1));
        Absorbables = level.transform.Find("Absorbables");
        absorbableCount = Absorbables.childCount;
        Enemys = new List<GameObject>();
        foreach (Transform item in level.transform.Find("Enemys"))
        {
            Enemys.Add(item.gameObject);
        }
        level.transform.Find("HBs").gameObject.SetActive(data.isOpenRedPacket);

        CarPos = level.transform.Find("CarPos");
        Car = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadCarSkin(data.carID), CarPos);
        Car.transform.localPosition = Vector3.zero;

        YLZJ_PlayerCol playerCol = player.GetComponent<YLZJ_PlayerCol>();
        player.SetActive(false);
        player.transform.position = level.transform.Find("PlayerPos").position;
        playerCol.isMove = false;
        playerCol._etcJoystick.activated = true;
        player.SetActive(true);

        IsPlaying = true;
        IsStopZhui = false;
        isRevie = false;
        CurrentScore = 0;
        sld = 0;
        Time.timeScale = 1;
    }
}
