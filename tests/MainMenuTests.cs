/*
 * Checks the main menu scene end to end: each test opens "MainMenu" through Play, optionally
 * seeding PlayerPrefs in a setup action, then drives it with text scripts (click, frames, choose,
 * slide, stick, press) and asserts on the text that Screen returns. PlayerPrefs are the shared
 * state between scripted steps and assertions: saves, language, volume and screen settings are all
 * read back from them or from Unity globals such as Screen and QualitySettings. Every Play is
 * disposed by its using declaration, so a test that opens a second Play keeps both alive until the
 * method ends.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    public class MainMenuTests
    {
        [Fact]
        public void Job01_NewGameAndContinue()
        {
            // Coins alone do not count as a started game: with only TotalCoins set, Continue must
            // be shown but not interactable.
            using var p = new Play("MainMenu", () => PlayerPrefs.SetInt("TotalCoins", 500));
            Assert.Contains("button Continue (not interactable)", p.Screen());
            // Clicking the disabled Continue must leave the menu where it is, which the next
            // assertion proves by the scene name.
            p.Do("click Continue\nframes 2");
            Assert.Contains("scene MainMenu", p.Screen());
            // New Game has to load the camping scene, set StartGame to 1 and wipe the 500 coins
            // seeded above to 0.
            p.Do("click NewGame\nframes 2");
            Assert.Contains("scene camping", p.Screen());
            Assert.Equal(1, PlayerPrefs.GetInt("StartGame"));
            Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));
        }

        [Fact]
        public void Continue_AfterAGameStarted_KeepsSaves()
        {
            using var p = new Play("MainMenu", () =>
            {
                PlayerPrefs.SetInt("StartGame", 1);
                PlayerPrefs.SetInt("TotalCoins", 500);
            });
            // The trailing newline makes the match exact, so a line reading "button Continue (not
            // interactable)" cannot satisfy it.
            Assert.Contains("button Continue\n", p.Screen());
            p.Do("click Continue\nframes 2");
            Assert.Contains("scene camping", p.Screen());
            // Continue, unlike New Game, must keep the seeded 500 coins.
            Assert.Equal(500, PlayerPrefs.GetInt("TotalCoins"));
        }

        [Fact]
        public void Job16_Language()
        {
            using var p = new Play("MainMenu");
            // Dropdown index 1 switches the menu to Portuguese; the Options panel label changes at
            // once.
            p.Do("click Options\nframes 1\nchoose LanguageDropdown 1");
            Assert.Contains("text LanguageLabel: Idioma", p.Screen());
            p.Do("click OptionsBack");
            // Going back proves the main menu texts were re-localized too, not only the panel that
            // was open.
            Assert.Contains("text NewGameText: Novo Jogo", p.Screen());
        }

        [Fact]
        public void Language_ChoiceKeptForTheNextStart()
        {
            using var p = new Play("MainMenu");
            p.Do("click Options\nframes 1\nchoose LanguageDropdown 3");
            // Save followed by Reload stands in for quitting and relaunching, so the chosen
            // language must come from stored prefs rather than from memory.
            PlayerPrefs.Save();
            PlayerPrefs.Reload();
            // Restarting the scene through the host makes the menu read the language afresh; index
            // 3 must yield the Japanese labels and the dropdown must still show 3.
            p.Host.Start("MainMenu");
            Assert.Contains("text NewGameText: ニューゲーム", p.Screen());
            Assert.Contains("dropdown LanguageDropdown: 3", p.Do("click Options\nframes 1\nscreen"));
        }

        [Fact]
        public void Language_NoFileFallsBackToEnglish_UnknownKeyShowsTheKey()
        {
            // "fr" is a language code with no matching entry, so the menu has to fall back to
            // English and the dropdown to index 0.
            using var p = new Play("MainMenu", () => PlayerPrefs.SetString("language", "fr"));
            Assert.Contains("text NewGameText: New Game", p.Screen());
            // Replacing the key with one the tables do not contain checks that the raw key is
            // displayed instead of an empty label.
            p.Find<LocalizedTextMeshPro>("ExitText").key = "menu_quit";
            p.Do("click Options\nframes 1");
            Assert.Contains("dropdown LanguageDropdown: 0 English", p.Screen());
            // After switching to Spanish (index 2), known keys translate while the unknown key
            // still shows as "menu_quit".
            p.Do("choose LanguageDropdown 2\nclick OptionsBack");
            string screen = p.Screen();
            Assert.Contains("text ExitText: menu_quit", screen);
            Assert.Contains("text NewGameText: Nueva Partida", screen);
        }

        [Fact]
        public void Job17_VolumeSlidersSetMixerAndReadBack()
        {
            using var p = new Play("MainMenu");
            // Master at 0.5, Music at 0, and SFX left at its default of 1.
            p.Do("click Options\nframes 1\nslide MasterSlider 0.5\nslide MusicSlider 0");
            AudioMixer mixer = (AudioMixer)Example.Kit.GetField(p.Find<MixerAudioController>("OptionsPanel"), "audioMixer");
            mixer.GetFloat("MasterVolume", out float master);
            mixer.GetFloat("MusicVolume", out float music);
            mixer.GetFloat("SFXVolume", out float sfx);
            // The expected -6.02 equals 20·log10(0.5); a slider at 0 maps to the -80 floor and an
            // untouched slider at 1 to 0.
            Assert.Equal(-6.02f, master, 2);
            Assert.Equal(-80f, music);
            Assert.Equal(0f, sfx);
            // Reloading the menu and reopening Options must restore the three slider positions
            // from saved values, not from the mixer defaults.
            SceneManager.LoadScene("MainMenu");
            string screen = p.Do("frames 1\nclick Options\nframes 1\nscreen");
            Assert.Contains("slider MasterSlider: 0.5\nslider MusicSlider: 0\nslider SFXSlider: 1", screen);
        }

        [Fact]
        public void Job18_ScreenSettings()
        {
            using var p = new Play("MainMenu");
            p.Do("click Options\nframes 1");
            // The preselected entry is index 2, the highest of the three listed modes.
            Assert.Contains("dropdown Resolution: 2 1920x1080 60Hz", p.Screen());
            string[] modes = p.Find<TMP_Dropdown>("Resolution").options.Select(o => o.text).ToArray();
            Assert.Equal(new[] { "1280x720 60Hz", "1600x900 60Hz", "1920x1080 60Hz" }, modes);
            p.Do("choose Resolution 0\nchoose ScreenMode 1\nchoose VSync 0");
            // Choosing options alone must not change the screen; the width stays 1920 until Apply
            // is clicked.
            Assert.Equal(1920, Screen.width);
            p.Do("click Apply");
            // After Apply, index 0 gives 1280x720, ScreenMode 1 gives windowed with fullScreen
            // false, and VSync 0 gives a vSyncCount of 0.
            Assert.Equal((1280, 720), (Screen.width, Screen.height));
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
            Assert.False(Screen.fullScreen);
            Assert.Equal(0, QualitySettings.vSyncCount);
            using var wide = new Play("MainMenu");
            // A second menu is opened with a single 1920x1200 mode that is not in the usual list,
            // to check that mode and VSync still apply.
            Screen.resolutions = new[] { new Resolution { width = 1920, height = 1200, refreshRate = 60 } };
            wide.Do("click Options\nframes 1\nchoose ScreenMode 1\nchoose VSync 0\nclick Apply");
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
            Assert.Equal(0, QualitySettings.vSyncCount);
        }

        [Fact]
        public void Job20_MenusFocusAndGamepad()
        {
            using var p = new Play("MainMenu");
            Assert.Contains("selected NewGame", p.Screen());
            // Holding the left stick down for five frames moves focus from New Game to Options;
            // the stick is then centred so focus stops moving.
            Assert.Contains("selected Options", p.Do("stick left 0 -1\nframes 5\nstick left 0 0\nframes 1\nscreen"));
            // The gamepad south button activates Options: focus jumps to Apply, the main buttons
            // vanish, a click sound plays, and the HUD shows the gamepad icon.
            string screen = p.Do("press buttonSouth\nscreen");
            Assert.Contains("selected Apply", screen);
            Assert.Contains("button OptionsBack", screen);
            Assert.DoesNotContain("button NewGame", screen);
            Assert.Contains("sounds: click", screen);
            Assert.Contains("image GamePadHUD: gamepad", screen);
            // Pressing the up arrow moves focus from Apply to VSync, and this keyboard input flips
            // the HUD icon to keyboard.
            Assert.Contains("selected VSync", p.Do("frames 1\npress upArrow\nscreen"));
            Assert.Contains("image GamePadHUD: keyboard", p.Screen());
            // Closing a panel must hand focus back to the button that opened it, both for Options
            // and for Credits.
            Assert.Contains("selected Options", p.Do("click OptionsBack\nscreen"));
            Assert.Contains("selected CreditsBack", p.Do("click Credits\nscreen"));
            Assert.Contains("selected Credits", p.Do("click CreditsBack\nscreen"));
        }

        [Fact]
        public void Buttons_OpenUrlResetSavesAndExit()
        {
            using var p = new Play("MainMenu", () => PlayerPrefs.SetInt("StartGame", 1));
            // The Website button in Credits opens a link, and the screen reports it only once.
            Assert.Contains("opened https://example.com/credits", p.Do("click Credits\nclick Website\nscreen"));
            Assert.DoesNotContain("opened", p.Screen());
            p.Do("click CreditsBack\nclick Options\nframes 1\nclick ResetSaves");
            // Reset Saves clears StartGame from 1 to 0 without requesting a quit.
            Assert.Equal(0, PlayerPrefs.GetInt("StartGame"));
            Assert.False(Application.QuitRequested);
            p.Do("click OptionsBack\nclick Exit");
            // Only Exit requests application quit.
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void Job22_DropdownSample()
        {
            using var p = new Play("MainMenu");
            // Clicking Show Values before any choice must print the error text.
            Assert.Contains("text SampleText: Error: Please make a selection", p.Do("click DropdownSample\nframes 1\nclick ShowValues\nscreen"));
            p.Do("choose DropdownWithoutPlaceholder 2\nchoose DropdownWithPlaceholder 1\nclick ShowValues");
            // The expected "\\n" is a literal backslash-n in the label text; choices 2 and 1
            // appear joined with " - ".
            Assert.Contains("text SampleText: Selected values:\\n2 - 1", p.Screen());
        }
    }
}
