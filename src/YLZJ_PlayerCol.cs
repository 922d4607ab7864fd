/*
 * Drives the player during a round. While isMove is set, Update pulls nearby pickups into the bag
 * with tweens, adds their score to YLZJ_GameCol and shows floating score text; every frame the
 * main camera trails the player. OnMonveStart and OnMonveEnd switch movement, the animations, and
 * the collider between solid and trigger. Round state is shared through the YLZJ_GameCol
 * singleton: GameOver and GameFail stop play and open the pass, fail or revive panel. Touching the
 * car once sld reaches 0.6 ends the round as a pass.
 */
using DG.Tweening;
using lygame;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PlayerCol : MonoBehaviour
{
    public bool isMove;
    public Animator playerAnimator;
    public Animator xiangZiAnimator;
    public Transform packPos;
    private bool isMouseDown;
    private Vector3 lastMousePosition = Vector3.zero;
    private Collider[] colliders;
    public ETCJoystick _etcJoystick;
    YLZJ_GameData data;
    Color white = new Color(1, 1, 1, 1);
    Color yellow = new Color(.93f, .8f, .3f, 1);
    Color red = new Color(1, 0, 0, 1);
    /// <summary>
    /// The camera sits 10 above and 8 behind the player in world axes. OnEnable snaps to this
    /// offset and Update eases toward it.
    /// </summary>
    Vector3 cameraOffset = new Vector3(0, 10, -8);
    /// <summary>
    /// This is the length in seconds of the rotate, move and shrink tweens that pull an item into
    /// the bag.
    /// </summary>
    float duration = 0.4f;

    private void Start()
    {

        data = Singleton<YLZJ_DataManager>.Instance.data;
        ChangePack();
    }

    private void OnEnable()
    {
        // This resets the base joystick speed; JiaSuKaiJu raises it to 4.8 for a boosted start.
        _etcJoystick.tmSpeed = 4f;
        Camera.main.transform.LookAt(transform.position + Vector3.up * 2);
        Camera.main.transform.position = transform.position + cameraOffset;
    }
    private void Update()
    {

        if (isMove)
        {
            // Pickup only happens while moving. A sphere of radius 2, centred 0.8 above the
            // player's position, gathers every collider in reach.
            colliders = Physics.OverlapSphere(transform.position + new Vector3(0, 0.8f, 0), 2);
            foreach (Collider item in colliders)
            {

                if (item.tag == "Absorbable" && !item.GetComponent<YLZJ_AbsorbableCol>().isBeUsed)
                {
                    AudioManager.Instance.PlaySound(15);
                    // Disabling the collider and setting isBeUsed at once stops the item being
                    // scored again on later frames while its 0.4 s tween is still running.
                    item.GetComponent<Collider>().enabled = false;
                    if (data.isShake)
                    {
                        LyGames.vibrate(10, -1);
                    }
                    item.GetComponent<YLZJ_AbsorbableCol>().isBeUsed = true;
                    // Score text comes from the UIPool pool and is tinted by the item's type. Any
                    // other type keeps whatever color the pooled text already has.
                    var text = PoolManager.Pools["UIPool"].Spawn("txtScore");

                    switch (item.GetComponent<YLZJ_AbsorbableCol>().ab_Type)
                    {
                        case Ab_Type.YiBan:
                            text.GetComponent<Text>().color = white;
                            break;
                        case Ab_Type.TeShu_1:
                            text.GetComponent<Text>().color = yellow;
                            break;
                        case Ab_Type.TeShu_2:
                            text.GetComponent<Text>().color = red;
                            break;
                    }

                    MonoSingleton<YLZJ_GameCol>.Instance.CurrentScore += item.GetComponent<YLZJ_AbsorbableCol>().Score;
                    Vector3 screenPosition = Camera.main.WorldToScreenPoint(item.transform.position + new Vector3(0, .5f, 0));
                    // The item's screen point, half a unit above it, is mapped onto the UI
                    // camera's plane. If the mapping fails, the text stays where the pool left it.
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(text.GetComponent<RectTransform>(), screenPosition, MonoSingleton<YLZJ_GameCol>.Instance.UICamera, out Vector3 worldPosition))
                    {
                        text.transform.position = worldPosition;
                    }

                    text.GetComponent<YLZJ_TxtScoreCol>().Active(item.GetComponent<YLZJ_AbsorbableCol>().Score);
                    item.transform.DORotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), duration);
                    item.transform.DOMove(packPos.position + transform.forward * 0.4f, duration);
                    // InCirc keeps the item near full size at first and shrinks it sharply at the
                    // end. Once done, the item is destroyed and the remaining pickups may be
                    // highlighted.
                    item.transform.DOScale(Vector3.one * 0.01f, duration).SetEase(Ease.InCirc).OnComplete(() =>
                    {
                        Destroy(item.gameObject);
                        IsOpenHighLight();
                    });
                }
                else if (item.tag == "HB")
                {
                    // Red packets fly into the bag the same way. On arrival, Time.timeScale is set
                    // to 0 to pause the round before the red packet panel opens.
                    item.GetComponent<Collider>().enabled = false;
                    item.transform.DORotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), duration);
                    item.transform.DOMove(packPos.position + transform.forward * 0.4f, duration);
                    item.transform.DOScale(Vector3.one * 0.01f, duration).SetEase(Ease.InCirc).OnComplete(() =>
                    {
                        Destroy(item.gameObject);
                        Time.timeScale = 0;
                        RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xjRed);
                    });
                }

            }

        }
        Vector3 newPos = transform.position + cameraOffset;
        // Each frame closes 70% of the gap to the target, so a 1-unit lag shrinks to 0.3 and then
        // to 0.09.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, newPos, 0.7f);
        Camera.main.transform.LookAt(transform.position + Vector3.up * 2);
    }
    #region 变亮
    /// <summary>
    /// 检测当前是不是不超过5个
    /// 如果小于6个就把未被吸收的变亮
    /// </summary>
    void IsOpenHighLight()
    {
        // The pickups are the children of Absorbables. Once 5 or fewer remain, each one gets its
        // highlight switched on.
        if (MonoSingleton<YLZJ_GameCol>.Instance.Absorbables.childCount <= 5)
        {
            foreach (Transform item in MonoSingleton<YLZJ_GameCol>.Instance.Absorbables)
            {
                print("shanguang");
                item.GetComponent<YLZJ_AbsorbableCol>().OpenHighLight();
            }
        }
    }
    #endregion

    #region 加速开局用到的， 其它游戏中没有的
    public void JiaSuKaiJu()
    {
        _etcJoystick.tmSpeed = 4.8f;
        // The trail is parented to packPos, so a later ChangePack, which clears packPos, removes
        // it too.
        Instantiate(Resources.Load<GameObject>("TX/tuowei"), packPos);
    }

    #endregion

    /// <summary>
    /// 切换袋子皮肤
    /// </summary>
    public void ChangePack()
    {
        // Everything under packPos is cleared before the skin for data.packID is added. Start sets
        // data first because this reads it.
        foreach (Transform item in packPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(data.packID), packPos);
    }

    /// <summary>
    /// game over
    /// </summary>
    public void GameOver()
    {
        MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying = false;
        MonoSingleton<YLZJ_GameCol>.Instance.IsStopZhui = true;
        _etcJoystick.activated = false;

        // An sld of 0.6 or more counts as a pass; below that the round is lost.
        if (MonoSingleton<YLZJ_GameCol>.Instance.sld >= .6f)
        {
            MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);
            MonoSingleton<YLZJ_GamePanelCol>.Instance.PassPanel.SetActive(true);
        }
        else
        {
            MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);

            MonoSingleton<YLZJ_GamePanelCol>.Instance.FailPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 失败或者复活
    /// </summary>
    public void GameFail()
    {
        MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying = false;
        MonoSingleton<YLZJ_GameCol>.Instance.IsStopZhui = true;
        _etcJoystick.activated = false;
        // Revive is offered only while isRevie is false, and that flag is set only when the revive
        // panel opens. If the ad is not ready, the player goes straight to the fail panel.
        if (!MonoSingleton<YLZJ_GameCol>.Instance.isRevie)
        {
            if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[3]))
            {
                MonoSingleton<YLZJ_GamePanelCol>.Instance.RevivePanel.SetActive(true);
                MonoSingleton<YLZJ_GameCol>.Instance.isRevie = true;
            }
            else
            {
                MonoSingleton<YLZJ_GamePanelCol>.Instance.FailPanel.SetActive(true);

            }
        }
        else
        {
            MonoSingleton<YLZJ_GamePanelCol>.Instance.FailPanel.SetActive(true);
        }

    }

    /// <summary>
    /// 鼠标按下时候动画
    /// </summary>
    public void OnMonveStart()
    {
        if (MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying)
        {
            // The collider is solid only while moving, so OnCollisionEnter with the car can fire
            // only then; Unity sends no collision events for trigger colliders.
            GetComponent<Collider>().isTrigger = false;
            AudioManager.Instance.PlaySound(10);
            playerAnimator.SetTrigger("Start");
            playerAnimator.SetBool("Dun", false);
            xiangZiAnimator.SetBool("Active", false);
            isMove = true;
        }
    }

    /// <summary>
    /// 鼠标抬起时候动画
    /// </summary>
    public void OnMonveEnd()
    {
        if (MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying)
        {
            // The box animation restarts only if the player was actually moving, so repeated end
            // calls do not replay it.
            if (isMove)
            {
                xiangZiAnimator.gameObject.SetActive(true);
                xiangZiAnimator.SetBool("Active", true);
            }

            GetComponent<Collider>().isTrigger = true;

            AudioManager.Instance.PlaySound(10);
            playerAnimator.SetBool("Dun", true);
            isMove = false;
        }
    }

    public void BeZhua()
    {
        playerAnimator.SetTrigger("Die");
        xiangZiAnimator.gameObject.SetActive(false);
    }

    public void Revive()
    {
        AudioManager.Instance.PlaySound(16);
        // Clearing and reloading the controller rebuilds the animator from its default state,
        // dropping the Die state set by BeZhua.
        playerAnimator.runtimeAnimatorController = null;
        playerAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animator/Player");
        AudioManager.Instance.PlayMusic(1, true);
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Reaching the car counts only once sld is at least 0.6. The player is hidden, the car
        // slides 10 units along world x over 2 seconds, and GameOver then opens the pass panel.
        if (collision.gameObject.tag == "Car" && MonoSingleton<YLZJ_GameCol>.Instance.sld >= .6f)
        {
            AudioManager.Instance.PlaySound(14);
            print("开车走 game over");
            MonoSingleton<YLZJ_GameCol>.Instance.IsStopZhui = true;
            this.gameObject.SetActive(false);
            MonoSingleton<YLZJ_GameCol>.Instance.Car.transform.DOBlendableMoveBy(new Vector3(10, 0, 0), 2).OnComplete(() =>
            {
            });
            GameOver();
        }
    }


}
