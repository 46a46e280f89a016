using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;

/// <summary>
/// Maps dropdown option indices to language codes in both directions. The option order in the
/// dropdown must stay 0 en, 1 pt, 2 es, 3 ja.
/// </summary>
public class LanguageDropdown : MonoBehaviour
{
    private TMP_Dropdown tmpDropdown;
    void Start()
    {
        // Obtem o componente TMP_Dropdown
        tmpDropdown = GetComponent<TMP_Dropdown>();
        if (tmpDropdown == null)
        {
            Debug.LogError("TMP_Dropdown component not found!");
            return;
        }

        // Configura um listener para detectar mudanças no dropdown
        tmpDropdown.onValueChanged.AddListener(delegate { DropdownValueChanged(tmpDropdown); });

        // Inicializa o dropdown com o idioma atual
        InitializeDropdown();

        ApplyCustomColorsToDropdownItems();
    }
    private void InitializeDropdown()
    {
        string currentLanguage = LocalizationManager.Instance.GetCurrentLanguage();

        switch (currentLanguage)
        {
            case "en":
                tmpDropdown.value = 0; // English
                break;
            case "pt":
                tmpDropdown.value = 1; // Portuguese
                break;
            case "es":
                tmpDropdown.value = 2; // Spanish
                break;
            case "ja":
                tmpDropdown.value = 3; // Japanese
                break;
            default:
                tmpDropdown.value = 0; // Default to English
                break;
        }
    }

    /// <summary>
    /// Indices outside 0 to 3 leave the language as it is.
    /// </summary>
    private void DropdownValueChanged(TMP_Dropdown dropdown)
    {
        switch (dropdown.value)
        {
            case 0:
                LocalizationManager.Instance.SetLanguage("en");
                break;
            case 1:
                LocalizationManager.Instance.SetLanguage("pt");
                break;
            case 2:
                LocalizationManager.Instance.SetLanguage("es");
                break;
            case 3:
                LocalizationManager.Instance.SetLanguage("ja");
                break;
        }
    }

    /// <summary>
    /// Only the template rows are recoloured, and each list the dropdown opens is cloned from them.
    /// </summary>
    private void ApplyCustomColorsToDropdownItems()
    {
        // Define a cor personalizada dos itens
        Color customColor = new Color(1f, 0.7843f, 0f); // Laranja personalizado

        // Aplica a cor personalizada aos itens visíveis do Dropdown
        foreach (Transform child in tmpDropdown.template.Find("Viewport/Content"))
        {
            Toggle toggle = child.GetComponent<Toggle>();
            if (toggle != null)
            {
                var colors = toggle.colors;
                colors.selectedColor = customColor; // Altera a cor dos itens selecionados
                colors.highlightedColor = customColor; // Altera a cor dos itens destacados
                toggle.colors = colors;
            }
        }
    }
}
