/*
 * Builds the title screen in code: a canvas with menu, options, credits and dropdown-sample
 * panels, of which only the menu panel stays active. MenuButton makes each button. MenuSwap adds a
 * ButtonMenuController that activates a target panel and deactivates its own, then calls a
 * MainMenuManager focus method. Localized labels go through MenuText, and dropdowns that need
 * TMP's list template go through MenuListed. Mixer keeps one AudioMixer in a static field, so the
 * stage's pause options drive the same volumes as this screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        private static AudioMixer mixer;

        /// <summary>The title screen: main buttons, options, credits, the dropdown sample and the gamepad HUD icon.</summary>
        private static void MainMenu()
        {
            // The returned MenuManager is not kept here: the title screen gives its first buttons
            // to MainMenuManager instead.
            Managers();
            MainMenuManager main = Kit.Obj("MainMenuManager").AddComponent<MainMenuManager>();
            GameObject canvas = Kit.Ui("Canvas");
            Buttons buttons = canvas.AddComponent<Buttons>();
            GameObject menu = Kit.Ui("MenuPanel", canvas.transform);
            GameObject options = Kit.Ui("OptionsPanel", canvas.transform);
            GameObject credits = Kit.Ui("CreditsPanel", canvas.transform);
            GameObject sample = Kit.Ui("SamplePanel", canvas.transform);

            Button newGame = MenuButton("NewGame", menu, "menu_new_game", null, main.NewGame);
            // Continue starts disabled, and nothing in this method enables it.
            Button resume = MenuButton("Continue", menu, "menu_continue", null, () => buttons.LoadSceneLoader("camping"));
            resume.interactable = false;
            Button openOptions = MenuSwap("Options", menu, "menu_options", null, options, main.OnOpitons);
            Button openCredits = MenuSwap("Credits", menu, "menu_credits", null, credits, main.OnCredits);
            // A null focus action means opening the sample moves no focus, and a null key makes
            // its label plain text.
            MenuSwap("DropdownSample", menu, null, "Dropdown sample", sample, null);
            MenuButton("Exit", menu, "menu_exit", null, buttons.Exit);

            MenuText("LanguageLabel", options, "options_language");
            // MenuListed runs first, so the template already holds its Viewport/Content/Item list
            // when LanguageDropdown is added.
            MenuListed(Kit.Dropdown("LanguageDropdown", options.transform, "English", "Português", "Español", "日本語")).gameObject.AddComponent<LanguageDropdown>();
            MenuText("VolumeLabel", options, "options_volume");
            Slider master = Kit.Slider("MasterSlider", options.transform);
            Slider music = Kit.Slider("MusicSlider", options.transform);
            Slider sfx = Kit.Slider("SFXSlider", options.transform);
            MixerAudioController audio = Kit.Add<MixerAudioController>(options,
                "audioMixer", Mixer(), "masterSlider", master, "musicSlider", music, "sfxSlider", sfx);
            // Each slider pushes its value to the matching mixer setter, while
            // MixerAudioController also holds the sliders by field.
            master.onValueChanged.AddListener(audio.SetMasterVolume);
            music.onValueChanged.AddListener(audio.SetMusicVolume);
            sfx.onValueChanged.AddListener(audio.SetSFXVolume);
            MenuText("ScreenLabel", options, "options_screen");
            // Only the resolution dropdown gets the list template; the screen mode and VSync
            // dropdowns stay as Kit.Dropdown makes them.
            ScreenSettingsManager screen = Kit.Add<ScreenSettingsManager>(options,
                "resolutionDropdown", MenuListed(Kit.Dropdown("Resolution", options.transform)),
                "fullscreenModeDropdown", Kit.Dropdown("ScreenMode", options.transform),
                "vsyncDropdown", Kit.Dropdown("VSync", options.transform));
            Button apply = MenuButton("Apply", options, null, "Apply", screen.ApplyScreenSettings);
            MenuButton("ResetSaves", options, null, "Reset saves", buttons.ResetPlayerPrefs);
            MenuSwap("OptionsBack", options, null, "Back", menu, main.OffOpitons);

            Kit.Text("CreditsInfo", credits.transform, "A roguelite by its team. Thanks for playing!");
            MenuButton("Website", credits, null, "Website", () => buttons.OpenURL("https://example.com/credits"));
            Button creditsBack = MenuSwap("CreditsBack", credits, null, "Back", menu, main.OffCredits);

            TMP_Dropdown plain = Kit.Dropdown("DropdownWithoutPlaceholder", sample.transform, "Option A", "Option B", "Option C");
            TMP_Dropdown placeholder = Kit.Dropdown("DropdownWithPlaceholder", sample.transform, "Option A", "Option B", "Option C");
            // Setting current to -1 is the only difference between the two sample dropdowns.
            Kit.Set(placeholder, "current", -1);
            DropdownSample dropdowns = Kit.Add<DropdownSample>(sample,
                "text", Kit.Text("SampleText", sample.transform), "dropdownWithoutPlaceholder", plain, "dropdownWithPlaceholder", placeholder);
            MenuButton("ShowValues", sample, null, "Show values", dropdowns.OnButtonClick);
            MenuSwap("SampleBack", sample, null, "Back", menu, main.OnBackMainMenu);

            Image icon = Kit.Image("GamePadHUD", canvas.transform, Kit.Sprite("keyboard"));
            Kit.Add<GamePadHUD>(icon.gameObject, "myImage", icon, "GamepadSprite", Kit.Sprite("gamepad"), "keyBoardSprite", icon.sprite);
            // Runs after every button it names has been built.
            Kit.Set(main, "NewGameButton", newGame, "continueButton", resume, "cretidsButton", openCredits,
                "applyCretidsButton", creditsBack, "optionsButton", openOptions, "applyButton", apply, "newGameButton", newGame);
            // Panels are hidden only after all their children are built and wired; the menu panel
            // is the one left visible.
            options.SetActive(false);
            credits.SetActive(false);
            sample.SetActive(false);
        }

        /// <summary>The project's audio mixer asset: made fresh when the game starts, kept across scene loads.</summary>
        private static AudioMixer Mixer()
        {
            // Time.frameCount is 0 before the first frame, so the scene built at startup always
            // gets a fresh mixer, while later scene loads reuse the static one.
            if (mixer == null || Time.frameCount == 0)
            {
                mixer = new AudioMixer { name = "MainMixer" };
                mixer.Expose("MasterVolume", 0);
                mixer.Expose("MusicVolume", 0);
                mixer.Expose("SFXVolume", 0);
            }
            return mixer;
        }

        /// <summary>A button whose label is a localized key or a plain text, with its click listeners.</summary>
        private static Button MenuButton(string name, GameObject parent, string key, string label, params UnityAction[] onClick)
        {
            Button b = Kit.Button(name, parent.transform);
            // An empty params array, as MenuSwap passes, adds no listeners, and null entries are
            // skipped.
            foreach (UnityAction a in onClick)
            {
                if (a != null) b.onClick.AddListener(a);
            }
            // A key gives a LocalizedTextMeshPro label; otherwise the plain label is used, falling
            // back to the button's name when label is null.
            if (key != null) MenuText(name + "Text", b.gameObject, key);
            else Kit.Text(name + "Text", b.transform, label ?? name);
            return b;
        }

        /// <summary>A button with a ButtonMenuController that opens one panel and closes its own, then moves the focus.</summary>
        private static Button MenuSwap(string name, GameObject from, string key, string label, GameObject to, UnityAction focus)
        {
            Button b = MenuButton(name, from, key, label);
            // objectsToDeactivate holds only the panel the button sits on, so one click swaps
            // exactly two panels.
            ButtonMenuController c = Kit.Add<ButtonMenuController>(b.gameObject, "objectToActivate", to, "objectsToDeactivate", new[] { from });
            // The swap listener is added before focus, so the focus action runs after the target
            // panel is active.
            b.onClick.AddListener(c.ActivateObject);
            if (focus != null) b.onClick.AddListener(focus);
            return b;
        }

        private static void MenuText(string name, GameObject parent, string key)
        {
            // The key is both the text's starting content and the LocalizedTextMeshPro key.
            Kit.Add<LocalizedTextMeshPro>(Kit.Text(name, parent.transform, key).gameObject, "key", key);
        }

        /// <summary>Gives a dropdown's template the Viewport/Content list with one item toggle, as TMP makes it.</summary>
        private static TMP_Dropdown MenuListed(TMP_Dropdown d)
        {
            // Nested as template, Viewport, Content, Item; the Toggle on Item is the item that
            // TMP_Dropdown clones for each option.
            Transform content = Kit.Ui("Content", Kit.Ui("Viewport", d.template).transform).transform;
            Kit.Ui("Item", content).AddComponent<Toggle>();
            return d;
        }
    }
}
