/*
 * Pause menu. Showing it opens an ad and freezes game time through Time.timeScale 0. Each button
 * hides the menu and restores time to 1 before it resumes play, returns to the main menu, or
 * replays through NextLv.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PausePanel : MonoBehaviour
{

    public Button btnContinue;
    public Button btnBack;
    public Button btnRePlay;


    /// <summary>
    /// Added once in Start rather than OnEnable, so reopening the menu does not stack listeners.
    /// </summary>
    private void Start()
    {
        btnContinue.onClick.AddListener(BtnContinueClick);
        btnBack.onClick.AddListener(BtnBackClick);
        btnRePlay.onClick.AddListener(BtnRePlayClick);

    }

    private void OnEnable()
    {
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[1]);
        Time.timeScale = 0f;
    }

    void BtnContinueClick()
    {
        AudioManager.Instance.PlaySound(20);

        this.gameObject.SetActive(false);

        Time.timeScale = 1f;
    }

    void BtnBackClick()
    {
        AudioManager.Instance.PlaySound(20);

        this.gameObject.SetActive(false);

        Time.timeScale = 1f;

        MonoSingleton<YLZJ_GameCol>.Instance.BackMain();
    }

    void BtnRePlayClick()
    {
        AudioManager.Instance.PlaySound(20);

        this.gameObject.SetActive(false);

        Time.timeScale = 1f;

        MonoSingleton<YLZJ_GameCol>.Instance.NextLv() ;
    }
}
