/*
 * Settings panel with three on/off toggles for sound, music and vibration. Sound and music states
 * are stored in PlayerPrefs under keys that AudioManager supplies, and changes are passed to
 * AudioManager. The vibration flag lives in the saved game data and is persisted with SaveByJson.
 * On each button, child 0 marks on and child 1 marks off, and OnEnable redraws them from the
 * stored values whenever the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_SetPanelCol : MonoBehaviour
{
    public Button btnClose;

    public Button btnYinLiang;
    public Button btnYinYue;

    public Button btnShake;


    /// <summary>
    /// Set in OnEnable, which runs before Start, so the click handlers always have it.
    /// </summary>
    YLZJ_GameData data;
    private void Start()
    {
        btnClose.onClick.AddListener(BtnCloseClick);
        btnYinLiang.onClick.AddListener(BtnYinLiangClick);
        btnYinYue.onClick.AddListener(BtnYinYueClick);
        btnShake.onClick.AddListener(BtnShakeClick);
    }

    private void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;

        // Only a stored value of exactly 1 counts as on. PlayerPrefs.GetFloat returns 0 for a
        // missing key, so music shows as off until it has been set to 1.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 1)
        {
            btnYinYue.transform.GetChild(0).gameObject.SetActive(true);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            btnYinYue.transform.GetChild(0).gameObject.SetActive(false);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 1)
        {
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(true);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(false);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(true);
        }

        // Vibration is read from the game data, not from PlayerPrefs.
        if (data.isShake)
        {
            btnShake.transform.GetChild(0).gameObject.SetActive(true);
            btnShake.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            btnShake.transform.GetChild(0).gameObject.SetActive(false);
            btnShake.transform.GetChild(1).gameObject.SetActive(true);

        }
    }


    void BtnCloseClick()
    {
        AudioManager.Instance.PlaySound(20);

        this.gameObject.SetActive(false);
    }

    void BtnYinLiangClick()
    {
        AudioManager.Instance.PlaySound(20);

        // Toggling moves only between 0 and 1; any stored value other than 1 counts as off and
        // becomes 1.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 1)
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.soundVolumePrefs, 0);
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(false);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(true);
            // The stored value, the icon and the live volume change together, so the panel, the
            // preference and the audio stay in step.
            AudioManager.Instance.ChangeSoundVolume(0);

        }
        else
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.soundVolumePrefs, 1);
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(true);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(false);
            AudioManager.Instance.ChangeSoundVolume(1);

        }
    }

    void BtnYinYueClick()
    {
        AudioManager.Instance.PlaySound(20);


        // Same flow as the sound toggle, using the music key and ChangeMusicVolume instead.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 1)
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.musicVolumePrefs, 0);
            btnYinYue.transform.GetChild(0).gameObject.SetActive(false);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(true);

            AudioManager.Instance.ChangeMusicVolume(0);
        }
        else
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.musicVolumePrefs, 1);
            btnYinYue.transform.GetChild(0).gameObject.SetActive(true);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(false);

            AudioManager.Instance.ChangeMusicVolume(1);
        }
    }

    void BtnShakeClick()
    {
        AudioManager.Instance.PlaySound(20);

        // The flag is saved as soon as it flips, before the icons change.
        if (data.isShake)
        {
            data.isShake = false;
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
            btnShake.transform.GetChild(0).gameObject.SetActive(false);
            btnShake.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            data.isShake = true;
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
            btnShake.transform.GetChild(0).gameObject.SetActive(true);
            btnShake.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
