/*
 * Serializable settings for one named clip, bound by SetSource to the AudioSource that plays it;
 * SetSource must run before Play, Stop or PlayMusic.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [Range(0f, 3f)]
    public float volume = .5f;
    [Range(.5f, 1.5f)]
    public float pitch = 1f;
    [Range(0f, .5f)]
    public float volumeFluctuation;
    [Range(0f, .2f)]
    public float pitchFluctuation;
    AudioSource source;

    public void SetSource(AudioSource src)
    {
        source = src;
        source.clip = clip;
    }

    public void Play()
    {
        // Each play varies volume and pitch at random; volume 0.5 with fluctuation 0.1 gives 0.4
        // to 0.6. PlayOneShot lets repeated plays overlap on one source.
        source.volume = volume + Random.Range(-volumeFluctuation, volumeFluctuation);
        source.pitch = pitch + Random.Range(-pitchFluctuation, pitchFluctuation);
        source.PlayOneShot(clip);
    }

    public void Stop()
    {
        source.Stop();
    }

    public void PlayMusic()
    {
        source.volume = volume;
        source.pitch = pitch;
        source.loop = true;
        source.Play();
    }
}
