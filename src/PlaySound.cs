/*
 * Plays the sound at index once, each time this object is enabled.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public int index;
    private void OnEnable()
    {
        AudioManager.Instance.PlaySound(index, 1);
    }

    private void OnDisable()
    {
        gameObject.SetActive(false);
    }
}
