/*
 * Connects three volume sliders to exposed AudioMixer parameters. Slider values from 0 to 1 are
 * turned into decibels when set, and in Start the current mixer levels are turned back into slider
 * positions.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MixerAudioController : MonoBehaviour
{
    [Header("Audio Mixer")]
    [SerializeField]
    private AudioMixer audioMixer;
    [Header("Sliders")]
    [SerializeField]
    private Slider masterSlider;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Slider sfxSlider;

    private void Start()
    {
        // Sincroniza os sliders com os valores dos parâmetros do AudioMixer
        SyncSliderWithVolume(masterSlider, "MasterVolume");
        SyncSliderWithVolume(musicSlider, "MusicVolume");
        SyncSliderWithVolume(sfxSlider, "SFXVolume");
    }

    public void SetMasterVolume(float sliderValue)
    {
        SetVolume("MasterVolume", sliderValue);
    }
    public void SetMusicVolume(float sliderValue)
    {
        SetVolume("MusicVolume", sliderValue);
    }
    public void SetSFXVolume(float sliderValue)
    {
        SetVolume("SFXVolume", sliderValue);
    }
    private void SetVolume(string parameter, float sliderValue)
    {
        // Log10 of 0 is negative infinity, so zero or below maps to the fixed floor instead.
        if (sliderValue > 0)
        {
            // Turns linear gain into decibels: 1 gives 0 dB, 0.5 gives about -6 dB and 0.1 gives
            // -20 dB.
            audioMixer.SetFloat(parameter, Mathf.Log10(sliderValue) * 20);
        }
        else
        {
            audioMixer.SetFloat(parameter, -80); // Mutar o áudio (valor mínimo)
        }
    }

    private void SyncSliderWithVolume(Slider slider, string parameter)
    {
        if (audioMixer.GetFloat(parameter, out float value))
        {
            // Inverse of SetVolume: -6 dB gives about 0.5 and -80 dB gives 0.0001. A parameter the
            // mixer does not expose leaves the slider at 0.
            slider.value = Mathf.Pow(10, value / 20);
        }
        else
        {
            slider.value = 0;
        }
    }
}
