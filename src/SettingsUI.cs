/*
 * Binds the settings sliders to the shared settings object held by AudioManager. Each volume
 * change is stored there and pushed to the AudioMixer in decibels, while the ads slider stores an
 * integer frequency and updates its label. Settings reach disk through SaveGame under the
 * "settings" key only when Back is pressed or the application quits.
 */
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    public AudioMixer mixer;
    public GameObject settingsPanel;
    public Slider musicVolumeSlider;
    public Slider sfxVolumeSlider;
    public Slider masterVolumeSlider;
    public AudioManager audioManager;
    public Slider adsFrequencySlider;
    public Text adsSliderText;

    // Use this for initialization
    void Awake()
    {
        audioManager = AudioManager.instance;
		
        // Listeners are attached before the sliders are loaded, so any stored value that differs
        // from a slider's current value fires its handler and applies that volume to the mixer at
        // startup.
        musicVolumeSlider.onValueChanged.AddListener(delegate { OnMusicVolumeChanged(); });
		sfxVolumeSlider.onValueChanged.AddListener(delegate { OnSfxValueChanged(); });
		masterVolumeSlider.onValueChanged.AddListener(delegate { OnMasterValueChanged(); });
		adsFrequencySlider.onValueChanged.AddListener(delegate { OnAdsSliderChanged(); });
		
		musicVolumeSlider.value = audioManager.settings.musicVolume;
		masterVolumeSlider.value = audioManager.settings.masterVolume;
		sfxVolumeSlider.value = audioManager.settings.sfxVolume;
		adsFrequencySlider.value = audioManager.settings.adFrequency;
		adsSliderText.text = adsFrequencySlider.value > 0 ? "" + adsFrequencySlider.value : "No Ads";
        AnalyticsEvent.ScreenVisit(ScreenName.Settings);
    }

    void Save()
    {
	    SaveGame.Save("settings", audioManager.settings);
    }

    void OnMusicVolumeChanged()
    {
	    audioManager.settings.musicVolume = musicVolumeSlider.value;
	    // 20 times log10 maps the linear slider to decibels, e.g. 1 gives 0 dB and 0.5 about -6
	    // dB; a value of 0 gives negative infinity.
	    mixer.SetFloat("musicVol", Mathf.Log10(musicVolumeSlider.value) * 20);
    }

    void OnSfxValueChanged()
    {
	    audioManager.settings.sfxVolume = sfxVolumeSlider.value;
	    mixer.SetFloat("sfxVol", Mathf.Log10(sfxVolumeSlider.value) * 20);
    }

    void OnMasterValueChanged()
    {
	    audioManager.settings.masterVolume = masterVolumeSlider.value;
	    mixer.SetFloat("masterVol", Mathf.Log10(masterVolumeSlider.value) * 20);
    }

    public void OnSfxSliderEndDrag()
    {
        audioManager.Play("PlayerMove");
    }

    public void OnAdsSliderChanged()
    {
	    // The cast truncates, e.g. 2.7 is stored as 2; a value of 0 is labelled "No Ads".
	    audioManager.settings.adFrequency = (int) adsFrequencySlider.value;
	    adsSliderText.text = adsFrequencySlider.value > 0 ? "" + adsFrequencySlider.value : "No Ads";
    }

    public void OnClickedBack()
    {
        ScenesController.GoTo(ScenesController.Destination.MainMenu);
        audioManager.Play("UI Click");
	    Save();
    }

    private void OnApplicationQuit()
    {
	    Save();
    }
}
