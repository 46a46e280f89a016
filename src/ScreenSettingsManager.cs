/*
 * Fills three TMP dropdowns for resolution, window mode and vsync from the current screen state in
 * Start. Choices are applied one at a time through the public setters, or all together through
 * ApplyScreenSettings. Only 16:9 resolutions are listed, and the resolution dropdown's indices
 * refer to filteredResolutions. The window-mode order (0 exclusive fullscreen, 1 windowed, 2
 * borderless) is shared by the labels, GetFullscreenModeIndex and SetFullscreenMode.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScreenSettingsManager : MonoBehaviour
{
    [Header("DropDown References")]
    [SerializeField]
    private TMP_Dropdown resolutionDropdown;
    [SerializeField]
    private TMP_Dropdown fullscreenModeDropdown; 
    [SerializeField]
    private TMP_Dropdown vsyncDropdown;     

    private Resolution[] resolutions;
    /// <summary>
    /// Resolutions whose width-to-height ratio is 16:9, in the same order as the dropdown options
    /// built from them.
    /// </summary>
    private List<Resolution> filteredResolutions;
    private float currentRefreshRate;
    private int currentResolutionIndex;

    private void Start()
    {
        resolutions = Screen.resolutions;
        filteredResolutions = new List<Resolution>();
        InitializeResolutionDropdown();
        InitializeFullscreenModeDropdown();
        InitializeVSyncDropdown();
    }
    private void InitializeResolutionDropdown()
    {
        resolutionDropdown.ClearOptions();
        filteredResolutions.Clear();
        currentRefreshRate = Screen.currentResolution.refreshRate;

        for (int i = 0; i < resolutions.Length; i++)
        {
            // Mathf.Approximately forgives only float rounding: 1920x1080 passes, but 1366x768
            // (about 1.7786 against 1.7778) is left out.
            if (Mathf.Approximately((float)resolutions[i].width / resolutions[i].height, 16f / 9f))
            {
                filteredResolutions.Add(resolutions[i]);
            }
        }

        List<string> resolutionOptions = new List<string>();
        for (int i = 0; i < filteredResolutions.Count; i++)
        {
            string resolutionOption = filteredResolutions[i].width + "x" + filteredResolutions[i].height + " " + filteredResolutions[i].refreshRate + "Hz";
            resolutionOptions.Add(resolutionOption);

            // This matches on size alone, so when a size is listed at several refresh rates the
            // last one is chosen. With no match the index keeps its earlier value, which is 0 at
            // first.
            if (filteredResolutions[i].width == Screen.width &&
                filteredResolutions[i].height == Screen.height)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(resolutionOptions);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();

        ApplyCustomColorsToDropdownItems();
    }

    private void ApplyCustomColorsToDropdownItems()
    {
        Color customYellow = new Color(1.0f, 0.7843f, 0f);

        // The colours are set on the template's items, so the entries built from it when the list
        // opens show yellow when selected or highlighted.
        foreach (Transform item in resolutionDropdown.template.Find("Viewport/Content"))
        {
            Toggle toggle = item.GetComponent<Toggle>();
            if (toggle != null)
            {
                var colorBlock = toggle.colors;
                colorBlock.selectedColor = customYellow;
                colorBlock.highlightedColor = customYellow;
                toggle.colors = colorBlock;
            }
        }
    }
    private void InitializeFullscreenModeDropdown()
    {
        fullscreenModeDropdown.ClearOptions();
        // These labels must stay in the same order as the cases in SetFullscreenMode and
        // GetFullscreenModeIndex.
        List<string> fullscreenModeOptions = new List<string> { GetLocalizedText("options_full_screen_mode"), GetLocalizedText("options_windowed_mode"), GetLocalizedText("options_borderless_windowed_mode") };

        fullscreenModeDropdown.AddOptions(fullscreenModeOptions);
        fullscreenModeDropdown.value = GetFullscreenModeIndex();
        fullscreenModeDropdown.RefreshShownValue();
    }
    private string GetLocalizedText(string key)
    {
        if (LocalizationManager.Instance != null)
        {
            return LocalizationManager.Instance.GetLocalizedValue(key);
        }
        // Without a LocalizationManager the raw key is shown as the label.
        return key;
    }
    private void InitializeVSyncDropdown()
    {
        vsyncDropdown.ClearOptions();
        List<string> vsyncOptions = new List<string> { "Off", "On" };

        vsyncDropdown.AddOptions(vsyncOptions);
        // Any vSyncCount above 0 shows as On, while choosing On sets the count to 1.
        vsyncDropdown.value = QualitySettings.vSyncCount > 0 ? 1 : 0;
        vsyncDropdown.RefreshShownValue();
    }
    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = filteredResolutions[resolutionIndex];
        // The current fullscreen mode is kept; an index outside filteredResolutions throws.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreenMode);
    }
    public void SetFullscreenMode(int modeIndex)
    {
        // Any index other than 0 to 2 falls through and keeps exclusive fullscreen.
        FullScreenMode selectedMode = FullScreenMode.ExclusiveFullScreen;

        switch (modeIndex)
        {
            case 0:
                selectedMode = FullScreenMode.ExclusiveFullScreen;
                break;
            case 1:
                selectedMode = FullScreenMode.Windowed;
                break;
            case 2:
                selectedMode = FullScreenMode.FullScreenWindow;
                break;
        }

        Screen.fullScreenMode = selectedMode;
        // fullScreen is kept in step with the mode: true for both fullscreen modes, false only
        // when windowed.
        Screen.fullScreen = selectedMode != FullScreenMode.Windowed;
    }
    public void SetVSync(int vsyncIndex)
    {
        // 0 turns vsync off; 1 waits for every vertical blank.
        QualitySettings.vSyncCount = vsyncIndex;
    }
    private int GetFullscreenModeIndex()
    {
        switch (Screen.fullScreenMode)
        {
            case FullScreenMode.ExclusiveFullScreen:
                return 0;
            case FullScreenMode.Windowed:
                return 1;
            case FullScreenMode.FullScreenWindow:
                return 2;
            // Modes with no dropdown entry, such as a maximized window, show as exclusive
            // fullscreen.
            default:
                return 0;
        }
    }
    private IEnumerator ApplyScreenSettingsWithDelay()
    {
        yield return new WaitForEndOfFrame();
    }
    public void ApplyScreenSettings()
    {
        // Resolution is applied first with the old mode, then the mode, then vsync. With no 16:9
        // mode listed, the resolution is left as it is.
        if (filteredResolutions.Count > 0)
        {
            SetResolution(resolutionDropdown.value);
        }
        SetFullscreenMode(fullscreenModeDropdown.value);
        SetVSync(vsyncDropdown.value);
    }
}
