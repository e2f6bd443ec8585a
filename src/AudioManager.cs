/*
 * Plays named sound effects. Awake gives each configured Sound its own AudioSource on this object,
 * Play and Stop find entries by name, and the saved SFX level overrides every source's volume.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public Slider SFXslider;

    private void Start()
    {
        SFXslider.value = PlayerPrefs.GetFloat("SFX");
    }

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            // This must run before Play, Stop or UpdateValue, because they all use source.
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }
    }
    public void UpdateValue(float value)
    {
        PlayerPrefs.SetFloat("SFX", value);

        foreach (Sound s in sounds)
        {
            // Every source gets the same SFX level, replacing the per-sound volume that Awake set.
            s.source.volume = PlayerPrefs.GetFloat("SFX");
        }
    }

    public void Play(string name)
    {
        // The name must match an entry, because Array.Find yields null otherwise.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Play();
    }
    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Stop();
    }
}
