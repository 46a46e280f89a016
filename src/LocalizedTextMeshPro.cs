/*
 * Fills the TextMeshProUGUI on the same object with the localized text for key, and refills it
 * whenever LocalizationManager raises OnLanguageChanged. If no manager exists, it shows the raw
 * key.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextMeshPro : MonoBehaviour
{
    public string key;  // Chave da localização

    private void Start()
    {
        if (LocalizationManager.Instance != null)
        {
            UpdateText();
            // The manager survives scene loads, so the OnDestroy unsubscribe keeps it from
            // invoking this component after it is destroyed.
            LocalizationManager.Instance.OnLanguageChanged += UpdateText;
        }
        else
        {
            // Fallback: mostra a key caso o LocalizationManager não exista
            TextMeshProUGUI textMeshPro = GetComponent<TextMeshProUGUI>();
            if (textMeshPro != null)
            {
                textMeshPro.text = key;
            }
        }
    }

    private void OnDestroy()
    {
        if (LocalizationManager.Instance != null)
        {
            LocalizationManager.Instance.OnLanguageChanged -= UpdateText;
        }
    }

    private void UpdateText()
    {
        // Does nothing when the object has no TextMeshProUGUI.
        TextMeshProUGUI textMeshPro = GetComponent<TextMeshProUGUI>();
        if (textMeshPro != null)
        {
            textMeshPro.text = LocalizationManager.Instance.GetLocalizedValue(key);
        }
    }
}
