/*
 * Tests the core of a run inside the stage scene: pausing, upgrades bought beforehand, weapons,
 * movement and rolling, shooting and auto-shooting, level-up cards, stands and the end of a run.
 * The private helpers read the singletons PlayerBehaviour.Instance, ManagerCards.Instance and
 * ManagerUpgrade.Instance, so every test works against whatever the current Play has loaded.
 * Levelling up follows a fixed order: grant exactly the missing XP, wait for the cards to turn,
 * then click a card through the Click script. Some tests overwrite a card's RandomCard before
 * clicking so that the choice does not depend on the random deal.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The run's core in the stage: pause, bought upgrades, weapons, movement, shooting, level-up cards, stands and the stage end.</summary>
    public class StageTests
    {
        private static PlayerBehaviour Player => PlayerBehaviour.Instance;
        /// <summary>
        /// The card list is read from ManagerCards' instantiateCards field; the order of that list
        /// is what Cards[0] and Cards[1] refer to.
        /// </summary>
        private static List<Card> Cards => ((List<GameObject>)Kit.GetField(ManagerCards.Instance, "instantiateCards")).Select(g => g.GetComponent<Card>()).ToList();
        /// <summary>
        /// Only active objects count, so pooled or disabled copies with the same name are not
        /// included.
        /// </summary>
        private static int Count(string name) => PlayerLoop.AllGameObjects().Count(g => g.activeInHierarchy && g.name == name);

        /// <summary>Levels up and waits until all four cards have turned.</summary>
        private static void LevelUp(Play p)
        {
            // Grants exactly the XP still missing for the next level; with 10 of 25 gained this is
            // 15, which triggers a single level-up.
            Player.GetComponent<ManagerLevel>().GainXP((int)(Player.GetXp() - Player.GetCurrentXp()));
            p.Do("frames 200");
        }

        /// <summary>
        /// The leading frame lets the cards accept input and the trailing two frames let the pick
        /// take effect before the screen is read.
        /// </summary>
        private static string Click(Card card) => "frames 1\nclick " + card.name + "\nframes 2";

        [Fact]
        public void Job02_PauseAndResume()
        {
            using var p = new Play("stage");
            // 61 frames is just past one second, so the timer reads 0:01.
            p.Do("frames 61");
            Assert.Contains("text TimerText: 0:01", p.Screen());
            // While paused, 120 frames pass but the timer must stay at 0:01 and timeScale must be
            // 0.
            p.Do("press escape\nframes 120");
            string paused = p.Screen();
            Assert.Contains("button Resume", paused);
            Assert.Contains("text TimerText: 0:01", paused);
            Assert.Equal(0, Time.timeScale);
            p.Do("click Resume\nframes 60");
            Assert.DoesNotContain("button Resume", p.Screen());
            Assert.Equal(1, Time.timeScale);
            // After resuming, 60 more frames bring the timer to 0:02, so the paused time was not
            // counted.
            Assert.Contains("text TimerText: 0:02", p.Screen());
            LevelUp(p);
            // Escape during a level-up must not open the pause menu, and the level-up state must
            // remain.
            p.Do("press escape\nframes 5");
            Assert.DoesNotContain("button Resume", p.Screen());
            Assert.True(GameManager.Instance.IsLevelUp);
        }

        [Fact]
        public void Job04_BoughtUpgradesActInRun()
        {
            // Each key is paired with the tier at the same index in tiers; the loop runs once with
            // everything bought and once with nothing.
            string[] keys = { "Upgrade_HealthUpgrade", "Upgrade_XpUpgrade", "Upgrade_ReloadUpgrade", "Upgrade_ReloadSpeedUpgrade", "Stand_ThunderRose", "Card_FireBullet" };
            int[] tiers = { 1, 3, 2, 1, 1, 1 };
            foreach (bool bought in new[] { true, false })
            {
                using var p = new Play("stage", () =>
                {
                    // The bought flag appears inside the loop condition, so the unbought run
                    // writes no keys.
                    for (int i = 0; bought && i < keys.Length; i++) PlayerPrefs.SetInt(keys[i], tiers[i]);
                });
                p.Do("frames 3");
                Player.GetComponent<ManagerLevel>().GainXP(10);
                p.Do("frames 1");
                string screen = p.Screen();
                // Bought health tier 1 doubles life from 100 to 200.
                Assert.Contains(bought ? "text LifeText: 200 / 200" : "text LifeText: 100 / 100", screen);
                // Bought XP tier 3 turns the same 10 XP into 15.
                Assert.Contains(bought ? "text XpText: 15 / 25" : "text XpText: 10 / 25", screen);
                // The bought reload time of 0.5625 is 1.5 × 0.375.
                Assert.Equal(bought ? 0.5625f : 1.5f, p.Find<Weapon>("Gun(Clone)").ReloadTimer, 4);
                List<string> pool = Cards[0].CardSO.Select(c => c.name).ToList();
                // Bought stand and card unlocks add Thunder Rose and Fire Bullet to the pool; an
                // unbought stand such as Dragon Zeppelin must stay out in both runs.
                Assert.Equal(bought, pool.Contains("Thunder Rose") && pool.Contains("Fire Bullet"));
                Assert.DoesNotContain("Dragon Zeppelin", pool);
            }
        }

        [Fact]
        public void Job05_ChooseWeapon()
        {
            // Waits for the first zombie, aims to the right of the player, and fires a single
            // click.
            const string AtTheZombie = "frames 300\nmouse 1500 540\nhold leftButton\nframes 1\nrelease leftButton\nscreen";
            using (var p = new Play("stage", () => PlayerPrefs.SetInt("WeaponDataIndex", 1)))
            {
                // Weapon 1 holds 3 rounds and one click spawns three bullets, leaving 2 after
                // reload and leaving the enemy at full health.
                Assert.Contains("text MaxBullets: 03", p.Do(AtTheZombie));
                Assert.Equal(3, Count("Bullet(Clone)"));
                string screen = p.Do("frames 30\nscreen");
                Assert.Contains("text CurrentBullets: 02", screen);
                Assert.Contains("image EnemyHealth: none fill 1.00", screen);
            }
            using (var p = new Play("stage", () => PlayerPrefs.SetInt("WeaponDataIndex", 2)))
            {
                // Weapon 2 holds 30 rounds, spawns no Bullet objects, yet damages the enemy;
                // holding the trigger for 480 frames kills it.
                Assert.Contains("text MaxBullets: 30", p.Do(AtTheZombie));
                string screen = p.Do("frames 2\nscreen");
                Assert.Contains("text CurrentBullets: 29", screen);
                Assert.Contains("image EnemyHealth: none fill 0.", screen);
                Assert.Equal(0, Count("Bullet(Clone)"));
                p.Do("hold leftButton\nframes 480");
                Assert.DoesNotContain("Enemy(Clone)", p.Screen());
            }
        }

        [Fact]
        public void Job06_MoveAndRoll()
        {
            using var p = new Play("stage");
            // Dodge chance is set to 0 so the enemy shot below always lands.
            Kit.Set(Player.GetComponent<UpgradeController>(), "dodgechance", 0);
            float full = Player.GetCurrentHealth();
            EnemyBullet shot = ObjectPool.Instance.GetPooledObject().GetComponent<EnemyBullet>();
            // The shot hits 10 above the player's defense, so a landed hit costs exactly 10
            // health.
            shot.SetAttack(Player.GetDefense() + 10);
            shot.transform.position = new Vector3(2, 0);
            // Twelve frames of holding d move the player about one unit right.
            p.Do("frames 5\nhold d\nframes 12");
            Assert.Equal(1f, Player.transform.position.x, 1);
            p.Do("press space");
            // While rolling the player is on layer 6, and layer 3 returns once the roll ends; the
            // enemy shot placed at x=2 must pass without harm.
            Assert.Equal(6, Player.gameObject.layer);
            p.Do("frames 10");
            // Ten frames of rolling covered about two units, twice the walking distance.
            Assert.Equal(3f, Player.transform.position.x, 1);
            p.Do("frames 30\nrelease d\nframes 1");
            Assert.Equal(3, Player.gameObject.layer);
            Assert.Equal(full, Player.GetCurrentHealth());
            float x = Player.transform.position.x;
            // A second roll right after the first must be refused: the layer stays 3 and the
            // position does not change.
            p.Do("press space\nframes 10");
            Assert.Equal(3, Player.gameObject.layer);
            Assert.Equal(x, Player.transform.position.x);
            // Once the roll is over, the same shot is launched again and must cost exactly the
            // extra 10.
            shot.Initialize(Vector3.right, 3);
            p.Do("frames 120");
            Assert.Equal(full - 10, Player.GetCurrentHealth());
        }

[Fact]
        public void Job07_AimShootReloadAutoShooter()
        {
            using var p = new Play("stage");
            // The reload before the first shot sets the magazine so that one click leaves 03.
            p.Do("frames 2\nmouse 1500 540\npress r\nhold leftButton\nframes 1\nrelease leftButton");
            Assert.Contains("text CurrentBullets: 03", p.Screen());
            GameObject bullet = GameObject.Find("Bullet(Clone)");
            float x = bullet.transform.position.x;
            p.Do("frames 10");
            // Aiming at screen height 540 sends the bullet straight right, with y near 0.
            Assert.True(bullet.transform.position.x > x + 1 && Mathf.Abs(bullet.transform.position.y) < 0.01f);
            // Holding fire during a reload must not spend a round; 90 frames later the magazine
            // holds 04.
            p.Do("press r\nhold leftButton\nframes 10\nrelease leftButton");
            Assert.Contains("text CurrentBullets: 03", p.Screen());
            p.Do("frames 90");
            Assert.Contains("text CurrentBullets: 04", p.Screen());
            // Q turns on auto-shooting, which empties the magazine within 80 frames; a second Q
            // turns it off and the reload refills to 04.
            p.Do("press q\nframes 80");
            Assert.True(GameManager.Instance.AutoShooter);
            string auto = p.Screen();
            Assert.Contains("image AutoShooterOn", auto);
            Assert.Contains("text CurrentBullets: 00", auto);
            p.Do("press q\nframes 100");
            Assert.Contains("image AutoShooterOff", p.Screen());
            Assert.Contains("text CurrentBullets: 04", p.Screen());
        }

        [Fact]
        public void Job10_LevelUpAndPickCard()
        {
            using var p = new Play("stage");
            p.Do("frames 2");
            // 25 XP is exactly one level at the start, and after 35 frames the first card already
            // shows as a button.
            Player.GetComponent<ManagerLevel>().GainXP(25);
            p.Do("frames 35");
            Card first = Cards[0];
            Assert.Contains("button " + first.name, p.Screen());
            // Clicking before all cards have turned must not end the level-up.
            p.Do(Click(first));
            Assert.True(GameManager.Instance.IsLevelUp);
            p.Do("frames 165");
            string dealt = p.Screen();
            Assert.Contains("text LevelUpTitle", dealt);
            Assert.Contains("text LevelText: 2", dealt);
            // At level 2 the XP bar restarts at 0 of 96, and four cards are on display.
            Assert.Contains("text XpText: 0 / 96", dealt);
            Assert.Equal(4, dealt.Split('\n').Count(l => l.StartsWith("text CardName")));
            // Type 0 cards are upgrades; picking one shows tier 1 and adds it to the manager's
            // cards.
            Card card = Cards.First(c => c.RandomCard.type == 0);
            CardSO picked = card.RandomCard;
            Assert.Contains("text CardName: " + picked.name, dealt);
            p.Do(Click(card));
            string after = p.Screen();
            Assert.DoesNotContain("text LevelUpTitle", after);
            Assert.Contains("text IconTier: 1", after);
            Assert.Contains(picked, ManagerUpgrade.Instance.Cards);
            // Once tier 1 is owned, every card's pool must offer the same card at tier 2.
            Assert.All(Cards, c => Assert.Contains(c.CardSO, s => s.name == picked.name && s.tier == 2));
        }

        [Fact]
        public void Job11_StandsFightBesidePlayer()
        {
            using var p = new Play("stage", () => PlayerPrefs.SetInt("Stand_ThunderRose", 1));
            p.Do("frames 2");
            LevelUp(p);
            // With only Thunder Rose unlocked, the stand card dealt must be Thunder Rose.
            Card card = Cards.First(c => c.RandomCard.isStand);
            Assert.Equal("Thunder Rose", card.RandomCard.name);
            p.Do(Click(card) + "\nframes 120");
            StandBehaviour stand = Object.FindObjectOfType<StandBehaviour>();
            Assert.Equal(StandBehaviour.StandType.ThunderRose, stand.standType);
            // The stand keeps to the player's first stand point, both when summoned and after the
            // player walks up about two units.
            Assert.True(Vector2.Distance(stand.transform.position, Player.standPoint[0].position) < 0.5f);
            // A hammer sprite on screen shows the stand is attacking.
            Assert.Contains("sprite ThunderRoseHammer(Clone)", p.Screen());
            p.Do("hold w\nframes 60\nrelease w\nframes 120");
            Assert.True(Vector2.Distance(stand.transform.position, Player.standPoint[0].position) < 0.5f);
            Assert.True(Player.transform.position.y > 2);
        }

        [Fact]
        public void Job14_StageEnd()
        {
            using var p = new Play("stage", () => PlayerPrefs.SetInt("TotalCoins", 100));
            p.Do("frames 2\nhold w\nframes 30\nrelease w\nframes 30");
            Assert.Contains("text RunCoins: 5", p.Screen());
            p.Do("press escape\nclick EndRun\nframes 120");
            string end = p.Screen();
            Assert.Contains("text TitleLose", end);
            Assert.Contains("text TotalCoinsText: 105", end);
            Assert.Contains("text CoinsText: 5", end);
            Assert.Contains("button Camping", end);
            Assert.Contains("button RestartRun", end);
            Assert.Equal(105, PlayerPrefs.GetInt("TotalCoins"));
            p.Do("click Camping\nframes 2");
            Assert.Equal(105, PlayerPrefs.GetInt("TotalCoins"));
            Assert.Contains("scene camping", p.Screen());
        }

        [Fact]
        public void HealthZeroEndsRunSavesCoinsOnceAndRecord()
        {
            using var p = new Play("stage", () => PlayerPrefs.SetInt("TotalCoins", 10));
            p.Do("frames 2");
            ScoreManager.Instance.AddCoins(7);
            ScoreManager.Instance.AddPoints(40);
            Player.GetHit(500);
            p.Do(string.Concat(Enumerable.Repeat("press e\n", 120)));
            Assert.Contains("text TotalCoinsText: 21", p.Screen());
            Assert.Contains("text TitleLose", p.Screen());
            Assert.Contains("text NewRecord", p.Screen());
            Assert.Equal(20, PlayerPrefs.GetInt("Player_Reward"));
            Assert.Equal(21, PlayerPrefs.GetInt("TotalCoins"));
            ScoreManager.Instance.SaveEndCoins();
            Assert.Equal(21, PlayerPrefs.GetInt("TotalCoins"));
            p.Do("click RestartRun\nframes 2");
            Assert.Contains("text LifeText: 100 / 100", p.Screen());
            Assert.DoesNotContain("TitleLose", p.Screen());
        }

        [Fact]
        public void CardRules_ReapetStatAndTypeLimit()
        {
            using var p = new Play("stage");
            p.Do("frames 2");
            LevelUp(p);
            // Forcing the repeat card, which pays 50 run coins and adds no upgrade icon.
            Cards[0].RandomCard = (CardSO)Kit.GetField(ManagerCards.Instance, "cardRepeat");
            p.Do(Click(Cards[0]));
            Assert.Contains("text RunCoins: 50", p.Screen());
            Assert.DoesNotContain("text IconTier", p.Screen());

            LevelUp(p);
            float attack = Player.GetAttack();
            // The attack stat card adds 2 to the player's attack.
            Cards[1].RandomCard = Cards[1].CardSO.First(c => c.name == "attack");
            p.Do(Click(Cards[1]));
            Assert.Equal(attack + 2, Player.GetAttack());

            // Four tier-1 upgrades plus one tier-2 upgrade count as four kinds, which reaches the
            // limit, so no tier-1 upgrade of type 0 may be offered afterwards.
            CardSO[] upgrades = Cards[0].CardSO.Where(c => c.type == 0 && c.tier == 1).Take(4).ToArray();
            CardSO tierTwo = Cards[0].CardSOTierPlus.First(c => c.type == 0);
            foreach (CardSO c in upgrades.Append(tierTwo)) ManagerUpgrade.Instance.SetCard(c);
            Assert.Equal(4, ManagerUpgrade.Instance.GetTypeCard(0));
            p.Do("frames 1");
            Assert.All(Cards, c => Assert.DoesNotContain(c.CardSO, s => s.type == 0 && s.tier == 1));
        }

        [Fact]
        public void StandTierTwo_PhoenixRiffsRegenerates()
        {
            // The unlock key uses the same spelling as the card name, "Pheonix".
            using var p = new Play("stage", () => PlayerPrefs.SetInt("Stand_PheonixRiffs", 1));
            p.Do("frames 2");
            LevelUp(p);
            // Picks tier 1 and then tier 2 across two level-ups, because a tier-2 card is only
            // valid once tier 1 is owned.
            Cards[0].RandomCard = Cards[0].CardSO.First(c => c.name == "Pheonix Riffs" && c.tier == 1);
            p.Do(Click(Cards[0]));
            LevelUp(p);
            Cards[0].RandomCard = Cards[0].CardSO.First(c => c.name == "Pheonix Riffs" && c.tier == 2);
            p.Do(Click(Cards[0]) + "\nframes 10");
            // The player loses 50 health; 200 frames later the tier-2 stand must have restored
            // some of it.
            Player.AddCurrentHealth(-50);
            float hurt = Player.GetCurrentHealth();
            p.Do("frames 200");
            Assert.Equal(2, Object.FindObjectOfType<StandBehaviour>().CardTier);
            Assert.True(Player.GetCurrentHealth() > hurt);
        }

        [Fact]
        public void StandTierThree_ShadowAndDragonModesRunOneCycleAtATime()
        {
            // Shadow Whisper boosts defense to 1000 and Dragon Zeppelin boosts attack to 100; the
            // value picks which stat is measured.
            foreach (var (stand, key, boosted) in new[] { ("Shadow Whisper", "Stand_ShadowWhisper", 1000f), ("Dragon Zeppelin", "Stand_DragonZeppelin", 100f) })
            {
                using var p = new Play("stage", () => PlayerPrefs.SetInt(key, 1));
                p.Do("frames 2");
                // The player is moved out of the wave area so enemies cannot change the stats
                // during the wait.
                Player.transform.position = new Vector3(40, 0);
                for (int tier = 1; tier <= 3; tier++)
                {
                    LevelUp(p);
                    Cards[0].RandomCard = Cards[0].CardSO.First(c => c.name == stand && c.tier == tier);
                    p.Do(Click(Cards[0]));
                }
                // A boost above 100 means defense, so Shadow Whisper reads GetDefense and Dragon
                // Zeppelin reads GetAttack.
                System.Func<float> stat = boosted > 100 ? Player.GetDefense : Player.GetAttack;
                float normal = stat();
                // After 1560 frames the boosted value holds; 360 frames later the stat is back to
                // normal, so one cycle ends before the next begins.
                p.Do("frames 1560");
                Assert.Equal(boosted, stat());
                p.Do("frames 360");
                Assert.Equal(normal, stat());
            }
        }
    }
}
