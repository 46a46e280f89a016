using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

namespace Example
{
    /// <summary>The project's settings as Unity keeps them (layers, the layer collision matrix, locales, the display), and the display as a fresh start finds it.</summary>
    public static class ProjectSettings
    {
        public static readonly string[] Layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", "Player", "Water", "UI",
            "Invulnerable", "Enemy", "GroundHard", "GroundSoft", "Wall", "Coletable", "Bullet"
        };

        public static void Apply()
        {
            for (int i = 0; i < Layers.Length; i++)
            {
                LayerMask.Names[i] = Layers[i];
            }
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Invulnerable"), LayerMask.NameToLayer("Bullet"));
            LocalizationSettings.AvailableLocaleCodes = new List<string> { "en", "pt", "es", "ja" };
            Screen.resolutions = new[]
            {
                new Resolution { width = 1280, height = 720, refreshRate = 60 },
                new Resolution { width = 1280, height = 1024, refreshRate = 60 },
                new Resolution { width = 1600, height = 900, refreshRate = 60 },
                new Resolution { width = 1920, height = 1080, refreshRate = 60 },
                new Resolution { width = 1920, height = 1200, refreshRate = 60 }
            };
            Screen.currentResolution = Screen.resolutions[3];
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            QualitySettings.vSyncCount = 1;
            Application.QuitRequested = false;
            Application.LastOpenedURL = null;
        }
    }
}
