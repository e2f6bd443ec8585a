/*
 * Drives the mixer's MusicVol parameter from a slider and saves the level as "Volume".
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.UI;

public class SetVolume : MonoBehaviour
{
    public Slider Volumeslider;
    public AudioMixer mixer;

    private void Start()
    {
        Volumeslider.value = PlayerPrefs.GetFloat("Volume");
        // Converts the linear value to decibels: 1 gives 0 dB and 0.5 gives about −6 dB.
        mixer.SetFloat("MusicVol", Mathf.Log10(Volumeslider.value) * 20);
    }

    public void SetLevel(float sliderValue)
    {
        mixer.SetFloat("MusicVol", Mathf.Log10(sliderValue) * 20);
        PlayerPrefs.SetFloat("Volume", sliderValue);
    }
}
