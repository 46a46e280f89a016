/*
 * Stores a character's default sprite and animator plus per-language sentence lists, each with
 * optional per-sentence images, and returns the lists for a requested language.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Dialogue", menuName = "ScriptableObjects/New Dialogue", order = 1)]

public class DialogueSO : ScriptableObject
{
    [Header("Dialogue References")]
    // Imagen dependiendo del personaje.
    public Sprite sprite;
    public RuntimeAnimatorController anim;

    [System.Serializable]
    public class LocalizedSentences
    {
        public string languageKey; // Ej: "es", "en"
        [TextArea(3, 10)]
        public List<string> sentences;
        public List<Sprite> sentenceImages;
    }

    public List<LocalizedSentences> localizedDialogues;


    public List<string> GetLocalizedSentences(string languageKey, out List<Sprite> images)
    {
        // The exact language key is tried first, then the "en" entry, and if neither exists two
        // empty lists are returned instead of null.
        var localized = localizedDialogues.Find(d => d.languageKey == languageKey);
        if (localized != null)
        {
            images = localized.sentenceImages;
            return localized.sentences;
        }

        // Fallback al idioma por defecto
        var fallback = localizedDialogues.Find(d => d.languageKey == "en");
        images = fallback != null ? fallback.sentenceImages : new List<Sprite>();

        return fallback != null ? fallback.sentences : new List<string>();
    }
}
