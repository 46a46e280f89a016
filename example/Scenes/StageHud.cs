/*
 * Builds the run HUD in code and returns its root. The pause menu, its Resume button, the options
 * menu and the end screen's Camping button also come back through out parameters. StageCommon
 * hands these to GameManager and MenuManager. Every text, bar, menu and popup prefab is gathered
 * into one HudManager at the end, so each must exist before that call. Panels and titles that
 * start hidden are deactivated after their children are built. StageTally makes the end tally's
 * label and value pairs, and StagePopUp makes the world popups.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The run's HUD: bars, texts, auto-shooter hints, level-up panel, pause and options menus, popups, ammo and the end-of-stage tally.</summary>
        private static GameObject StageHud(out GameObject pauseMenu, out GameObject optionsMenu, out GameObject resume, out GameObject camping)
        {
            GameObject hud = Kit.Ui("HUD");
            Transform t = hud.transform;
            // The HUD's Buttons runs the resume, restart and end-of-run actions, and the options
            // menu gets a second Buttons of its own.
            Buttons buttons = hud.AddComponent<Buttons>();
            Image lifeBar = Kit.Image("LifeBar", t, Kit.Sprite("life bar"));
            TextMeshProUGUI lifeText = Kit.Text("LifeText", t);
            Image xpBar = Kit.Image("XpBar", t, Kit.Sprite("xp bar"));
            TextMeshProUGUI xpText = Kit.Text("XpText", t);
            TextMeshProUGUI levelText = Kit.Text("LevelText", t);
            TextMeshProUGUI timerText = Kit.Text("TimerText", t, "0:00");
            TextMeshProUGUI coins = Kit.Text("RunCoins", t, "0");
            Image autoOn = Kit.Image("AutoShooterOn", t, Kit.Sprite("auto shooter on"));
            Image autoOff = Kit.Image("AutoShooterOff", t, Kit.Sprite("auto shooter off"));
            TextMeshProUGUI autoKey = Kit.Text("AutoShooterKey", t, "Q");
            GameObject ammo = Kit.Ui("WeaponHUD", t);
            Kit.Add<WeaponHUD>(ammo, "currentBulletsText", Kit.Text("CurrentBullets", ammo.transform), "maxBulletsText", Kit.Text("MaxBullets", ammo.transform),
                "gunImage", Kit.Image("GunImage", ammo.transform));
            GameObject levelUp = Kit.Ui("LevelUp", t);
            Kit.Text("LevelUpTitle", levelUp.transform, "Level up! Pick a card");
            // The level-up panel and the time-paused overlay both start hidden and are handed to
            // HudManager.
            levelUp.SetActive(false);
            GameObject volume = Kit.Ui("TimePausedVolume", t);
            volume.SetActive(false);

            GameObject paused = Kit.Ui("PausedMenu", t);
            pauseMenu = Kit.Ui("PauseMenu", paused.transform);
            Kit.Text("PauseTitle", pauseMenu.transform, "Paused");
            // Returned so that StageCommon makes it the pause menu's first button.
            resume = Kit.Button("Resume", pauseMenu.transform, buttons.Resume).gameObject;
            Kit.Button("Restart", pauseMenu.transform, buttons.Resart);
            // End run calls Resume first and then ResartMenu, in the order the listeners were
            // added.
            Kit.Button("EndRun", pauseMenu.transform, buttons.Resume).onClick.AddListener(buttons.ResartMenu);
            optionsMenu = Kit.Ui("OptionsMenu", paused.transform);
            // A local copy is needed because the lambdas below cannot capture an out parameter.
            GameObject options = optionsMenu;
            Buttons toggle = options.AddComponent<Buttons>();
            // The Options button and the options Back button both call ActiveMenu on the same
            // panel.
            Kit.Button("Options", pauseMenu.transform, () => toggle.ActiveMenu(options));
            Slider master = Kit.Slider("MasterSlider", options.transform);
            Slider music = Kit.Slider("MusicSlider", options.transform);
            Slider sfx = Kit.Slider("SFXSlider", options.transform);
            // Mixer returns the same static mixer as the title screen's options, so both menus
            // drive one set of volumes.
            MixerAudioController audio = Kit.Add<MixerAudioController>(options, "audioMixer", Mixer(), "masterSlider", master, "musicSlider", music, "sfxSlider", sfx);
            master.onValueChanged.AddListener(audio.SetMasterVolume);
            music.onValueChanged.AddListener(audio.SetMusicVolume);
            sfx.onValueChanged.AddListener(audio.SetSFXVolume);
            Kit.Button("OptionsBack", options.transform, () => toggle.ActiveMenu(options));
            // The options panel and the paused menu that holds it both start inactive.
            options.SetActive(false);
            paused.SetActive(false);

            GameObject end = Kit.Ui("EndGameHUD", t);
            Transform e = end.transform;
            GameObject win = Kit.Text("TitleWin", e, "Victory!").gameObject;
            GameObject lose = Kit.Text("TitleLose", e, "You died").gameObject;
            GameObject[] record = { Kit.Text("NewRecord", e, "New record!").gameObject, Kit.Image("RecordBanner", e, Kit.Sprite("record banner")).gameObject };
            GameObject endButtons = Kit.Ui("EndButtons", e);
            camping = Kit.Button("Camping", endButtons.transform, () => buttons.BackToCamping("camping")).gameObject;
            Kit.Button("RestartRun", endButtons.transform, buttons.Resart);
            foreach (GameObject go in new[] { win, lose, record[0], record[1], endButtons }) go.SetActive(false);
            // One call hands HudManager every element, including the two popup prefabs built here
            // and the five tally texts.
            Kit.Add<HudManager>(hud, "lifeBar", lifeBar, "xpBar", xpBar, "lifeText", lifeText, "xpText", xpText, "levelText", levelText,
                "levelUp", levelUp, "pausedMenu", paused, "newReward", record, "timerText", timerText, "timePausedVolume", volume,
                "damegePopUp", StagePopUp("DamagePopUp", ""), "dodgePopUp", StagePopUp("DodgePopUp", "Dodge!"),
                "coinsUpdadeText", coins, "autoShooterActive", autoOn, "autoShooterDisable", autoOff, "keyAutoShooter", autoKey,
                "hudEndGame", end, "titleEndGameWin", win, "titleEndGameLose", lose,
                "pointsText", StageTally("Points", e), "coinsText", StageTally("Coins", e), "totalCoinsText", StageTally("TotalCoins", e),
                "timeText", StageTally("Time", e), "killsText", StageTally("Kills", e), "countDuration", 0.05f, "buttonsLose", endButtons);
            // The end screen is hidden only after HudManager has been added with its references.
            end.SetActive(false);
            return hud;
        }

        private static TextMeshProUGUI StageTally(string name, Transform parent)
        {
            Kit.Text(name + "Label", parent, name);
            // Only the value text is returned; the label stays a plain sibling that shows the
            // tally's name.
            return Kit.Text(name + "Text", parent, "0");
        }

        /// <summary>A world popup prefab: a Rigidbody2D that the scripts push up, with the text in a child.</summary>
        private static GameObject StagePopUp(string name, string text)
        {
            GameObject go = Kit.Prefab(name);
            go.AddComponent<Rigidbody2D>();
            // The text child is named after the prefab; for example, DodgePopUpText shows Dodge!
            Kit.Text(name + "Text", go.transform, text);
            return go;
        }
    }
}
