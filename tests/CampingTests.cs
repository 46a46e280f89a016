/*
 * Plays the camping scene with scripted input and checks what its screen text, PlayerPrefs and
 * object positions show afterwards. Each test opens a Play on the scene, sometimes with a callback
 * that saves PlayerPrefs values before the run, and disposes it with using. Do runs
 * newline-separated commands such as hold, release, frames, press, click, stick and screen, and
 * the tests match the text it returns. Find looks objects up by name so the tests can read
 * positions, colors and sprites. Shared walk scripts first move the player to a station, because
 * the shop, rack, board and guide react only there.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The camping scene: pause, shop, weapon rack, guide dialogue, wanted board and world effects.</summary>
    public class CampingTests
    {
        /// <summary>
        /// Each walk script holds one direction for a fixed number of frames, releases it and runs
        /// a few more frames, and tests append further commands after a newline, as in ToShop +
        /// "\nscreen".
        /// </summary>
        private const string ToShop = "hold d\nframes 70\nrelease d\nframes 2";
        private const string ToRack = "hold a\nframes 70\nrelease a\nframes 2";
        private const string ToBoard = "hold w\nframes 60\nrelease w\nframes 2";
        private const string ToGuide = "hold s\nframes 60\nrelease s\nframes 6";
        /// <summary>
        /// Every entry is the PlayerPrefs key that a purchase sets to 1; the text after the first
        /// underscore names the shop button, so "Stand_ThunderRose" is clicked as "Buy_ThunderRose"
        /// in the loop below.
        /// </summary>
        private static readonly string[] ShopKeys =
        {
            "Upgrade_XpUpgrade", "Upgrade_HealthUpgrade", "Upgrade_ReloadUpgrade", "Upgrade_ReloadSpeedUpgrade", "Upgrade_DoubleXpUpgrade",
            "Stand_DragonZeppelin", "Stand_ThunderRose", "Stand_PheonixRiffs", "Stand_ShadowWhisper", "Card_FireBullet"
        };

        private static float PlayerX(Play p) => p.Find<Transform>("Player").position.x;

        /// <summary>
        /// The pattern's ".*" stops at "\n" but keeps a trailing "\r", which Trim removes, so the
        /// result lists names and rewards in screen order, e.g. { "Witch", "$300", ... }.
        /// </summary>
        private static string[] Posters(string screen) => Regex.Matches(screen, @"text Poster(?:Name|Reward): (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();

        [Fact]
        public void Job02_PauseAndResume()
        {
            using var p = new Play("camping");
            // The player holds d for 30 frames while paused, and the later check for x 0 shows
            // that movement stops while timeScale is 0.
            string paused = p.Do("frames 2\npress escape\nhold d\nframes 30\nrelease d\nscreen");
            Assert.Contains("button Resume", paused);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0f, PlayerX(p));
            // After Resume the same 30 frames of d must move the player past x 2, so the pause
            // must have fully ended.
            string resumed = p.Do("click Resume\nframes 1\nhold d\nframes 30\nrelease d\nscreen");
            Assert.DoesNotContain("button Resume", resumed);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(PlayerX(p) > 2f);
        }

        [Fact]
        public void Job03_BuyInCampingShop()
        {
            using var p = new Play("camping", () => PlayerPrefs.SetInt("TotalCoins", 500));
            // Before the walk the shop button is inactive, and Do reports "no active
            // Buy_XpUpgrade" instead of clicking it.
            Assert.Contains("no active Buy_XpUpgrade", p.Do("click Buy_XpUpgrade"));
            // With 500 coins the XpUpgrade purchase leaves 400, so it cost 100; DoubleXpUpgrade
            // costs more than the remaining 400, so its click changes nothing and its key stays 0.
            string screen = p.Do(ToShop + "\nclick Buy_XpUpgrade\nclick Buy_DoubleXpUpgrade\nframes 1\nscreen");
            Assert.Contains("text Coins: $ 400", screen);
            Assert.Contains("button Buy_XpUpgrade (not interactable)", screen);
            // "\r" is removed so that the "\n" right after the name proves that no "(not
            // interactable)" suffix follows it.
            Assert.Contains("button Buy_DoubleXpUpgrade\n", screen.Replace("\r", ""));
            Assert.Equal(1, PlayerPrefs.GetInt("Upgrade_XpUpgrade"));
            Assert.Equal(0, PlayerPrefs.GetInt("Upgrade_DoubleXpUpgrade"));
            // A bought item's cost turns gray, while a cost the player can't afford shows red,
            // with r at 1 and g at 0.
            Assert.Equal(Color.gray.r, p.Find<TextMeshProUGUI>("XpUpgradeCost").color.r);
            Color tooDear = p.Find<TextMeshProUGUI>("DoubleXpUpgradeCost").color;
            Assert.True(tooDear.r == 1 && tooDear.g == 0, "unaffordable cost shows red");
        }

        [Fact]
        public void Job05_ChooseWeapon()
        {
            using var p = new Play("camping");
            string screen = p.Do(ToRack + "\nscreen\nclick SubmachineGun");
            Assert.Contains("button Revolver", screen);
            Assert.Contains("button Shotgun", screen);
            // SubmachineGun saves weapon index 2 and Shotgun saves 1.
            Assert.Equal(2, PlayerPrefs.GetInt("WeaponDataIndex"));
            p.Do("click Shotgun");
            Assert.Equal(1, PlayerPrefs.GetInt("WeaponDataIndex"));
            // Walking right for 60 frames takes the player away from the rack, and its buttons
            // leave the screen.
            Assert.DoesNotContain("button Shotgun", p.Do("hold d\nframes 60\nrelease d\nscreen"));
        }

        [Fact]
        public void Job15_Dialogue()
        {
            using var p = new Play("camping");
            // The private dialogueSO field is read by name, and two portraits are appended to the
            // first localized dialogue before the player reaches the guide, so the first portrait
            // is already shown while the text is typing.
            DialogueSO so = (DialogueSO)Kit.GetField(PlayerLoop.AllGameObjects().Single(g => g.name == "Dialogue").GetComponent<DialogueManager>(), "dialogueSO");
            so.localizedDialogues[0].sentenceImages.AddRange(new[] { Kit.Sprite("guide waves"), Kit.Sprite("guide points") });
            string typing = p.Do(ToGuide + "\nscreen");
            // While typing, only a partial first word starting with W shows before the line ends,
            // and Next stays hidden until the sentence is complete.
            Assert.Matches(@"text DialogueText: W\w*\r?\n", typing);
            Assert.Contains("image Portrait: guide waves", typing);
            Assert.DoesNotContain("button Next", typing);
            // The player holds s for 20 frames during the dialogue and must stay above y -4.5,
            // which shows that movement is locked.
            string whole = p.Do("press space\npress space\npress space\nhold s\nframes 20\nrelease s\nscreen");
            Assert.Contains("text DialogueText: Welcome to the camp, traveller!", whole);
            Assert.Contains("button Next", whole);
            float stopped = p.Find<Transform>("Player").position.y;
            Assert.True(stopped > -4.5f, "the player stands still while the guide talks");
            string second = p.Do("click Next\nframes 200\nscreen");
            Assert.Contains("text DialogueText: The merchant to the east sells upgrades and stands.", second);
            // The last Next saves Tutorial as 1 and removes the dialogue; after that the same 20
            // frames of s must move the player more than one unit down.
            p.Do("click Next\nframes 300\nclick Next\nframes 1");
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
            Assert.DoesNotContain("DialogueText", p.Screen());
            p.Do("hold s\nframes 20\nrelease s");
            Assert.True(p.Find<Transform>("Player").position.y < stopped - 1f, "the player walks again");
        }

        [Fact]
        public void Job19_WantedBoard()
        {
            // Posters sort by reward: a saved 3000 puts Player between Boomer ($800) and Iron
            // Maiden ($5000), while with nothing saved Player has $100 and comes first.
            using var p = new Play("camping", () => PlayerPrefs.SetInt("Player_Reward", 3000));
            string[] posters = Posters(p.Do(ToBoard + "\nscreen"));
            Assert.Equal(new[] { "Witch", "$300", "Boomer", "$800", "Player", "$3000", "Iron Maiden", "$5000" }, posters);
            Assert.Equal(400f, ((RectTransform)p.Find<Transform>("Posters")).anchoredPosition.x);
        }

        [Fact]
        public void Job21_WorldEffects()
        {
            using var p = new Play("camping");
            // Ten frames at full right stick must leave the pointer at 250,0.
            Assert.Contains("pointer 250,0", p.Do("stick right 1 0\nframes 10\nstick right 0 0\nscreen"));
            string screen = p.Do(ToShop + "\nscreen");
            // Steps on the walk to the shop play numbered hard sounds first and a soft step later.
            Assert.Matches(@"sounds: step hard \d, .*step soft", screen);
            Assert.Contains("camera at 6.00,0.00", screen);
            Assert.Contains("sprite Mountains at 3.00,4.00", screen);
            Assert.Matches(@"sprite Smoke at -2.00,-1.50 offset 0\.1\d,0.00", screen);
            // Each of the three trees is animated with sway or still at speed 1 and has a sprite
            // from the pine, oak and birch set.
            Assert.Equal(3, Regex.Matches(screen, @"sprite Tree\d at \S+ animator tree (sway|still) speed 1.00").Count);
            Assert.All(new[] { "Tree1", "Tree2", "Tree3" }, t => Assert.Contains(p.Find<SpriteRenderer>(t).sprite.name, new[] { "pine", "oak", "birch" }));
            // Walking while paused must play no step sound.
            Assert.DoesNotContain("step", p.Do("frames 60\npress escape\nhold d\nframes 60\nrelease d\npress escape\nscreen"));
        }

        [Fact]
        public void Shop_SavesEveryKeyTheRunReads_AndBoughtItemsLoadGreyed()
        {
            using (var p = new Play("camping", () => PlayerPrefs.SetInt("TotalCoins", 5000)))
            {
                p.Do(ToShop);
                // Every key is clicked on every tab; clicks on buttons from other tabs only return
                // a "no active" report, so each item is still bought once.
                foreach (string tab in new[] { "UpgradesTab", "StandsTab", "CardsTab" })
                {
                    p.Do("click " + tab + "\nframes 1");
                    foreach (string key in ShopKeys) p.Do("click Buy_" + key.Substring(key.IndexOf('_') + 1));
                }
                Assert.All(ShopKeys, k => Assert.Equal(1, PlayerPrefs.GetInt(k)));
                // The ten purchases cost 3170 in total, so 1830 of the 5000 coins remain.
                Assert.Equal(5000 - 3170, PlayerPrefs.GetInt("TotalCoins"));
                Assert.DoesNotContain("Buy_", p.Do("hold d\nframes 60\nrelease d\nscreen"));
            }
            // The second run saves only the stand, so the coin count defaults to 0 and the bought
            // stand loads as not interactable.
            using var q = new Play("camping", () => PlayerPrefs.SetInt("Stand_ThunderRose", 1));
            string screen = q.Do(ToShop + "\nclick StandsTab\nframes 1\nscreen");
            Assert.Contains("button Buy_ThunderRose (not interactable)", screen);
            Assert.Contains("text Coins: $ 0", screen);
        }

        [Fact]
        public void Dialogue_UsesTheLanguage_OrEnglishWhenItHasNoLines()
        {
            using (var p = new Play("camping", () => PlayerPrefs.SetString("language", "pt")))
            {
                Assert.Contains("text DialogueText: Bem-vindo ao acampamento, viajante!", p.Do(ToGuide + "\npress leftButton\nscreen"));
            }
            // Japanese has no lines, so the dialogue falls back to English, while Portuguese shows
            // its own translation.
            using var q = new Play("camping", () => PlayerPrefs.SetString("language", "ja"));
            Assert.Contains("text DialogueText: Welcome to the camp, traveller!", q.Do(ToGuide + "\npress e\nscreen"));
        }

        [Fact]
        public void Wanted_NothingSaved_ShowsBaseRewards()
        {
            using var p = new Play("camping");
            Assert.Equal(new[] { "Player", "$100", "Witch", "$300", "Boomer", "$800", "Iron Maiden", "$5000" }, Posters(p.Do(ToBoard + "\nscreen")));
        }

        [Fact]
        public void Pause_OptionsPanel_ClosesWithEscape()
        {
            using var p = new Play("camping");
            // Options replaces the pause buttons, and the language dropdown starts at index 0 with
            // English.
            string options = p.Do("press escape\nclick Options\nframes 1\nscreen");
            Assert.Contains("dropdown Language: 0 English", options);
            Assert.DoesNotContain("button Resume", options);
            // Escape in the options panel closes it and resumes play, returning timeScale to 1 and
            // not going back to the pause menu.
            string closed = p.Do("press escape\nframes 1\nscreen");
            Assert.DoesNotContain("dropdown Language", closed);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
