// Stand-in for Unity's Localization package (UnityEngine.Localization): the available locales, from a list of codes the host can set.
using System.Collections.Generic;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code)
        {
            Code = code;
        }

        public string Code { get; }

        public static implicit operator LocaleIdentifier(string code) => new LocaleIdentifier(code);
    }

    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; set; }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        private readonly Dictionary<string, Locale> made = new Dictionary<string, Locale>();

        /// <summary>The locale whose code equals id's exactly ("pt-BR" does not match "pt"), or null.</summary>
        public Locale GetLocale(LocaleIdentifier id)
        {
            if (id.Code == null || !LocalizationSettings.AvailableLocaleCodes.Contains(id.Code))
            {
                return null;
            }
            if (!made.TryGetValue(id.Code, out Locale locale))
            {
                locale = new Locale { Identifier = id, name = id.Code };
                made[id.Code] = locale;
            }
            return locale;
        }
    }

    public static class LocalizationSettings
    {
        /// <summary>Host-facing, not Unity API: the codes of the project's locales.</summary>
        public static List<string> AvailableLocaleCodes { get; set; } = new List<string> { "en", "pt", "es", "ja" };

        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
    }
}
