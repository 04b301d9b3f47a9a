/*
 * Toggles sound muting. A click flips and saves the persisted soundMuted flag and tells
 * SoundManager to toggle mute. It then shows soundOn while muted and soundOff while not; each
 * object is skipped if unassigned.
 */
using UnityEngine;

public class UISoundToggle : MonoBehaviour
{
    public GameObject soundOn;
    public GameObject soundOff;
    void Start()
    {
        UpdateSoundButton();
    }

    void UpdateSoundButton()
    {
        if (soundOn != null)
            soundOn.SetActive(PersistentDataManager.Instance.soundMuted);

        if (soundOff != null)
            soundOff.SetActive(!PersistentDataManager.Instance.soundMuted);
    }

    public void OnToggleSound()
    {
        PersistentDataManager.Instance.soundMuted = !PersistentDataManager.Instance.soundMuted;
        PersistentDataManager.Instance.Save();

        SoundManager.Instance.ToggleMute();

        UpdateSoundButton();
    }
}
