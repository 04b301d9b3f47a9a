/*
 * Scene singleton that owns every configured Sound and plays, stops or loops them by name. In
 * Awake it gives each Sound its own AudioSource on a new child object. Lookup is a linear search
 * by name where the first match wins; a missing name logs a warning and does nothing. Play and
 * PlayMusic respect the mute flag in PersistentDataManager, and the last music requested is
 * remembered so ToggleMute can restart it.
 */
using UnityEngine;
using PritaLor;

public class SoundManager : MonoBehaviour
{
    [SerializeField]
    public Sound[] sounds;

    private Sound lastMusic;
    private static SoundManager _instance;

    public static SoundManager Instance
    {
        get
        {
            // Logs an error and returns null when no manager has run Awake yet.
            if (_instance == null)
            {
                Debug.LogError("SoundManager not present in the scene. Please add GameManager object");
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // A later manager destroys its GameObject; no warning is logged when that object also
        // carries a GameManager.
        if (_instance != null)
        {
            if (GetComponent<GameManager>() == null)
            {
                Debug.LogWarning("More than one SoundManager in the scene");
            }
            Destroy(gameObject);
        }

        else
        {
            _instance = this;
            _instance.Init();
        }
    }

    void Init()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            GameObject soundObject = new GameObject("Sound" + i + "_" + sounds[i].name, typeof(AudioSource));
            soundObject.transform.SetParent(this.transform);
            sounds[i].SetSource(soundObject.GetComponent<AudioSource>());
        }
    }

    Sound getSound(string soundName)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == soundName)
            {
                return sounds[i];
            }
        }
        Debug.LogWarning("SoundManager: No sound found (" + soundName + ")");
        return null;
    }

    public void Play(string soundName)
    {
        Sound sound = getSound(soundName);
        if ((sound != null) && (!PersistentDataManager.Instance.soundMuted))
        {
            sound.Play();
        }
    }

    public void PlayMusic(string soundName)
    {
        Sound sound = getSound(soundName);
        // lastMusic is recorded before the mute check, so music requested while muted can still
        // start on unmute; an unknown name sets it to null.
        lastMusic = sound;
        if ((sound != null) && (!PersistentDataManager.Instance.soundMuted))
        {
            sound.PlayMusic();
        }
    }

    public void Stop(string soundName)
    {
        Sound sound = getSound(soundName);
        if (sound != null)
        {
            sound.Stop();
        }
    }

    public void StopAll()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i].Stop();
        }
    }

    public void ToggleMute()
    {
        // Acts on the current flag value instead of flipping it. When muted it stops every sound;
        // otherwise it restarts only the remembered music.
        if (PersistentDataManager.Instance.soundMuted)
        {
            StopAll();
        } else
        {
            Debug.Log("Trying to restore music");
            if (lastMusic != null)
            {
                Debug.Log("Music restarted");
                lastMusic.PlayMusic();
            }
        }
    }

}
