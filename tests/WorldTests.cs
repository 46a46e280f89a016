/*
 * Tests the stage and boss worlds: enemy waves, damage to and from enemies, deaths and their
 * drops, pickups, breakable boxes, the caged NPC, and visual and sound effects. Spawn instantiates
 * a prefab taken from the spawner and can narrow a special enemy to one type; Hit delivers a fake
 * player bullet straight to an enemy's trigger handler, so damage can be checked without aiming.
 * Many tests set private fields through Kit.Set so that chance-based outcomes (dodge, critical
 * hit, mimic, spell timing) become certain. Walk and Aim turn world distances and positions into
 * the input scripts that Play runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The stage and boss worlds: enemies, their hits and deaths, pickups, breakables, the caged NPC and world effects.</summary>
    public class WorldTests
    {
        private static PlayerBehaviour Player => PlayerBehaviour.Instance;
        private static Vector3 At(float x, float y) => Player.transform.position + new Vector3(x, y);
        private static int Count(string name) => PlayerLoop.AllGameObjects().Count(g => g.activeInHierarchy && g.name == name);
        private static EnemyBehaviour[] Enemies => Object.FindObjectsOfType<EnemyBehaviour>();
        /// <summary>
        /// Counts the entries in the object pool's projectiles list, used to check how many enemy
        /// shots were created.
        /// </summary>
        private static int Pooled => ((List<GameObject>)Kit.GetField(ObjectPool.Instance, "projectiles")).Count;

        /// <summary>
        /// Converts a distance into frames at 60 per second for a speed of GetSpeed × 0.1 units per
        /// second; at speed 5, a walk of 2 units needs 2 / 0.5 × 60 = 240 frames.
        /// </summary>
        private static string Walk(string keys, float distance) => $"hold {keys}\nframes {Mathf.CeilToInt(distance / (Player.GetSpeed() * 0.1f) * 60)}\nrelease {keys}";

        private static string Aim(Vector3 at)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(at);
            // Uses the invariant culture so coordinates never get a comma as decimal separator,
            // which would break the script.
            return string.Format(CultureInfo.InvariantCulture, "mouse {0:0} {1:0}", s.x, s.y);
        }

        /// <summary>An enemy from the spawner's prefabs (0 melee, 1 special, 2 ranged), started; a special one keeps only the given type.</summary>
        private static EnemyBehaviour Spawn(Play p, int index, Vector3 at, EnemyType? type = null)
        {
            List<GameObject> prefabs = (List<GameObject>)Kit.GetField(p.Find<SpawnerController>("Spawner"), "enemies");
            EnemyBehaviour e = Object.Instantiate(prefabs[index], at, Quaternion.identity).GetComponent<EnemyBehaviour>();
            // RemoveAll keeps only the requested type, so a special enemy cannot roll a different
            // one.
            if (type != null) ((List<EnemySO>)Kit.GetField(e, "enemySO")).RemoveAll(s => s.enemyType != type);
            // One frame lets the new enemy run its start-up before the test changes it.
            p.Do("frames 1");
            return e;
        }

        private static float Health(EnemyBehaviour e) => e.GetCurrentHealth();

        private static void Hit(EnemyBehaviour e)
        {
            // The Bullet tag and isRealBullet flag make the enemy treat this object as a real
            // player shot.
            GameObject bullet = new GameObject("TestBullet") { tag = "Bullet" };
            bullet.AddComponent<BulletProperties>().isRealBullet = true;
            PlayerLoop.Send(e, "OnTriggerEnter2D", bullet.AddComponent<CircleCollider2D>());
            Object.Destroy(bullet);
        }

        [Fact]
        public void Job08_EnemyWavesAttack()
        {
            using var p = new Play("stage");
            p.Do("frames 200");
            // No enemy exists after 200 frames, and one appears by frame 300 and closes in on the
            // player.
            Assert.Empty(Enemies);
            p.Do("frames 100");
            EnemyBehaviour e = Assert.Single(Enemies);
            float far = Vector3.Distance(e.transform.position, Player.transform.position);
            p.Do("frames 120");
            Assert.True(Vector3.Distance(e.transform.position, Player.transform.position) < far);
            p.Do("frames 480");
            Assert.True(Player.GetCurrentHealth() < Player.GetHealth());
            // With defense at 1000 the enemy can no longer hurt the player, and no second enemy
            // spawns while the first is alive.
            Kit.Set(Player, "defense", 1000f);
            p.Do("frames 720");
            Assert.Same(e, Assert.Single(Enemies));
            // After the enemy dies, 930 frames are enough for a new wave to arrive.
            Kit.Set(e, "currentHealth", 0f);
            p.Do("frames 930");
            Assert.NotEmpty(Enemies);
        }

        [Fact]
        public void Waves_WaitForThePlayerInside_AndHitsAboveDefenseOnly()
        {
            using var p = new Play("stage");
            // A player at x=40 is outside the wave area, so no enemies come even after 400 frames.
            Player.transform.position = new Vector3(40, 0);
            p.Do("frames 400");
            Assert.Empty(Enemies);
            float full = Player.GetHealth();
            EnemyBehaviour weak = Spawn(p, 0, At(3, 3));
            // An enemy whose attack equals the player's defense deals no damage on contact.
            Kit.Set(weak, "attack", Player.GetDefense());
            weak.transform.position = At(0, 0.2f);
            p.Do("frames 3");
            Assert.Equal(full, Player.GetCurrentHealth());
            Object.Destroy(weak.gameObject);
            Kit.Set(Player.GetComponent<UpgradeController>(), "dodgechance", 0);
            EnemyBehaviour shooter = Spawn(p, 2, At(-2, -2));
            // The ranged enemy hits 6 above defense; with dodge off, its one pooled shot costs
            // exactly 6 health.
            Kit.Set(shooter, "attack", Player.GetDefense() + 6);
            p.Do("frames 150");
            Assert.Equal(1, Pooled);
            Assert.Equal(full - 6, Player.GetCurrentHealth());
        }

        [Fact]
        public void Job09_HitAndKillEnemies()
        {
            using var p = new Play("stage");
            p.Do("frames 300");
            EnemyBehaviour e = Assert.Single(Enemies);
            p.Do(Aim(e.transform.position) + "\nhold leftButton\nframes 240\nrelease leftButton");
            // Unity's overloaded equality makes a destroyed enemy compare equal to null.
            Assert.True(e == null);
            Assert.Equal(1, (int)Kit.GetField(ScoreManager.Instance, "kills"));
            int points = (int)Kit.GetField(ScoreManager.Instance, "points");
            Assert.True(points > 0);
            Assert.Equal(1, Count("Xp(Clone)"));
            Assert.Contains("enemy hit", p.Screen());
            EnemyBehaviour witch = Spawn(p, 1, At(4, 3), EnemyType.Witch);
            Kit.Set(witch, "currentHealth", 0f);
            p.Do("frames 2");
            Assert.Equal(2, (int)Kit.GetField(ScoreManager.Instance, "kills"));
            // Killing a witch adds one kill and 15 points.
            Assert.Equal(points + 15, (int)Kit.GetField(ScoreManager.Instance, "points"));
        }

        [Fact]
        public void BulletDamage_AttackMinusDefense_CriticalAndCardEffects()
        {
            using var p = new Play("stage");
            EnemyBehaviour e = Spawn(p, 0, At(4, 3));
            UpgradeController upgrades = Player.GetComponent<UpgradeController>();
            int chance = (int)Kit.GetField(upgrades, "generalChance");
            // With defense 1 and 500 health, a normal hit takes attack − 1; at attack 10 that
            // leaves 491.
            Kit.Set(e, "defense", 1f, "maxHealth", 500f, "currentHealth", 500f);
            Kit.Set(upgrades, "criticalChance", 0);
            // With critical chance 0 the multiplier is 1 on all 50 tries.
            Assert.All(Enumerable.Range(0, 50), _ => Assert.Equal(1, upgrades.AttackCritical()));
            Hit(e);
            Assert.Equal(500 - (Player.GetAttack() - 1), Health(e));
            // Critical chance is set to the general chance value, after which the next hit must
            // deal double damage and show a red popup.
            Kit.Set(upgrades, "criticalChance", chance);
            float before = Health(e);
            Hit(e);
            Assert.Equal(before - 2 * (Player.GetAttack() - 1), Health(e));
            TextMeshProUGUI popup = PlayerLoop.AllGameObjects().Last(g => g.name == HudManager.Instance.damegePopUp.name + "(Clone)").GetComponentInChildren<TextMeshProUGUI>();
            Assert.Equal((2 * (Player.GetAttack() - 1)).ToString(), popup.text);
            Assert.Equal(Color.red, popup.color);
            // Vampirism heals the player on hit, paralyze sets the enemy's speed to 0, and
            // bleeding deals more damage over time than the hit itself.
            ManagerUpgrade.Instance.Cards.AddRange(new[] { Card("vampirsm", 1), Card("paralyze", chance), Card("bleeding", chance) });
            Player.AddCurrentHealth(-50);
            float hurt = Player.GetCurrentHealth();
            p.Do("frames 70");
            before = Health(e);
            Hit(e);
            Assert.True(Player.GetCurrentHealth() > hurt);
            p.Do("frames 250");
            Assert.Equal(0f, (float)Kit.GetField(e, "speed"));
            Assert.True(Health(e) < before - (Player.GetAttack() - 1));
            // After Reverse the enemy's speed returns to its initial value within 240 frames.
            e.Reverse();
            p.Do("frames 240");
            Assert.Equal((float)Kit.GetField(e, "initialSpeed"), (float)Kit.GetField(e, "speed"));
        }

        [Fact]
        public void BulletCards_FragmentsReboundFire()
        {
            using var p = new Play("stage");
            // Fragmentation 4 spawns four fragments, rebound turns the main bullet's spd negative,
            // and Fire Bullet leaves at least two fire objects.
            ManagerUpgrade.Instance.Cards.AddRange(new[] { Card("fragmentation", 4), Card("rebound", 1), Card("Fire Bullet", 2) });
            EnemyBehaviour e = Spawn(p, 0, At(2, 0));
            p.Do(Aim(e.transform.position) + "\npress leftButton\nframes 15");
            Assert.Equal(4, Count("Fragment(Clone)"));
            Assert.True(Count("Fire(Clone)") >= 2);
            Bullet shot = Object.FindObjectsOfType<Bullet>().Single(b => !(bool)Kit.GetField(b, "isFraction"));
            Assert.True((float)Kit.GetField(shot, "spd") < 0);
            Assert.True(Health(e) < (float)Kit.GetField(e, "maxHealth"));
        }

        /// <summary>
        /// Builds a card asset with the given name and value for tests that add cards directly to
        /// the manager.
        /// </summary>
        private static CardSO Card(string name, float value) => Kit.Asset<CardSO>(name, "name", name, "value", value);

        [Fact]
        public void Job04_DoubleXpUpgradeDoublesTheDrop()
        {
            // Per kind of enemy, the level is multiplied by an expected per-level XP: 8 for a
            // melee enemy, 9 for a witch, 8 for the boss.
            foreach (var (scene, index, perLevel) in new[] { ("stage", 0, 8), ("stage", 1, 9), ("boss", -1, 8) })
            {
                using var p = new Play(scene, () => PlayerPrefs.SetInt("Upgrade_DoubleXpUpgrade", 1));
                EnemyBehaviour e = index < 0 ? Object.FindObjectOfType<EnemyBossBehaviour>() : Spawn(p, index, At(4, 3), index == 1 ? EnemyType.Witch : null);
                p.Do("frames 2");
                int level = (int)Kit.GetField(e, "level");
                Kit.Set(e, "currentHealth", 0f);
                p.Do("frames 2");
                int xp = Object.FindObjectOfType<Xp>().XpGain;
                // With the upgrade doubling XP, a level 3 melee enemy should drop about 3 × 8 × 2
                // = 48, accepted from 42.2 to 53.8.
                Assert.InRange(xp, level * perLevel * 2 * 0.9f - 1, level * perLevel * 2 * 1.1f + 1);
            }
        }

        [Fact]
        public void SpecialTypes_ActOnce_BoomerExplodesOnce_Xp240HasFourthSprite()
        {
            using var p = new Play("stage");
            EnemyBehaviour mini = Spawn(p, 1, At(4, 3), EnemyType.Mini);
            EnemyBehaviour oneArm = Spawn(p, 1, At(-4, 3), EnemyType.OneArm);
            p.Do("frames 5");
            float attack = (float)Kit.GetField(oneArm, "attack");
            p.Do("frames 180");
            // The Mini type halves its scale and stays at most 1.5 times its initial speed.
            Assert.Equal(0.5f, mini.transform.localScale.x, 3);
            Assert.InRange((float)Kit.GetField(mini, "speed"), 0f, 1.5f * (float)Kit.GetField(mini, "initialSpeed") + 0.01f);
            // The One Arm attack read after five frames must not change again, so its effect
            // applies only once.
            Assert.Equal(attack, (float)Kit.GetField(oneArm, "attack"));
            EnemyBehaviour boomer = Spawn(p, 1, At(0, -4), EnemyType.Boomer);
            // A very short life makes the Boomer explode almost at once, and only one explosion
            // may appear.
            Kit.Set(boomer, "timerLife", 0.05f);
            p.Do("frames 6");
            Assert.Equal(1, Count("Explosion(Clone)"));
            EnemyBehaviour strong = Spawn(p, 0, At(4, -3));
            // A level 40 kill drops at least 240 XP, which must use the "xp huge" sprite.
            strong.SetLevel(40);
            Kit.Set(strong, "currentHealth", 0f);
            p.Do("frames 2");
            Xp drop = Object.FindObjectsOfType<Xp>().Single(x => x.XpGain >= 240);
            Assert.Equal("xp huge", drop.GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void WitchSpell_OpensOnce_AndGoesWithItsWitch()
        {
            using var p = new Play("stage");
            Kit.Set(Player.GetComponent<UpgradeController>(), "dodgechance", 0);
            EnemyBehaviour witch = Spawn(p, 1, At(1.5f, 0), EnemyType.Witch);
            // A timer of 4.9 makes the witch cast almost immediately; speed 0 keeps it in place.
            Kit.Set(witch, "speed", 0f, "attack", 2 * Player.GetDefense() + 20, "poisonSpellTimer", 4.9f);
            p.Do("frames 10");
            // A very long cooldown rules out a second spell, so the walk through the spell can
            // cost only the single 20 the test expects.
            Kit.Set(witch, "poisonSpellCooldown", 1000f);
            float full = Player.GetCurrentHealth();
            p.Do("frames 150\n" + Walk("d", 0.3f) + "\nframes 120");
            Assert.Equal(full - 20, Player.GetCurrentHealth());
            witch = Spawn(p, 1, At(-6, 0), EnemyType.Witch);
            Kit.Set(witch, "speed", 0f, "poisonSpellTimer", 4.9f);
            p.Do("frames 10");
            // Killing the second witch right after it casts must remove its spell too.
            Kit.Set(witch, "currentHealth", 0f);
            p.Do("frames 360");
            Assert.Equal(0, Count("PoisonSpell(Clone)"));
        }

        [Fact]
        public void WeakParticleHit_TakesOneHealth()
        {
            using var p = new Play("stage", () => PlayerPrefs.SetInt("WeaponDataIndex", 2));
            foreach (EnemyBehaviour e in new[] { Spawn(p, 0, At(3, 0)), Spawn(p, 1, At(-3, 0), EnemyType.Tank) })
            {
                // Defense above attack means each particle hit still takes exactly one health, for
                // both a melee enemy and a Tank.
                Kit.Set(e, "defense", Player.GetAttack() + 5);
                float before = Health(e);
                p.Do(Aim(e.transform.position) + "\nhold leftButton\nframes 20\nrelease leftButton");
                Assert.Equal(before - 1, Health(e));
            }
        }

        [Fact]
        public void Job12_BossFight()
        {
            using var p = new Play("boss");
            string screen = p.Screen();
            Assert.Contains("text BossName: Iron Maiden", screen);
            Assert.Contains("boss music", screen);
            EnemyBossBehaviour boss = Object.FindObjectOfType<EnemyBossBehaviour>();
            float far = Vector3.Distance(boss.transform.position, Player.transform.position);
            p.Do("frames 50");
            Assert.True(Vector3.Distance(boss.transform.position, Player.transform.position) < far);
            // Within 50 frames the boss moves closer and has put at least 20 projectiles in the
            // pool.
            Assert.True(Pooled >= 20);
            // 90 of 300 health starts phase two and sets the lose flag; death clears that flag and
            // leaves 50 points.
            Kit.Set(boss, "currentHealth", 90f);
            p.Do("frames 2");
            Assert.True((bool)Kit.GetField(boss, "isPhaseTwo"));
            Assert.Contains("text BossLife: 90 / 300", p.Screen());
            Assert.True(GameManager.Instance.IsLose);
            Kit.Set(boss, "currentHealth", 0f);
            p.Do("frames 2");
            Assert.True(boss == null);
            Assert.False(GameManager.Instance.IsLose);
            Assert.Equal(50, (int)Kit.GetField(ScoreManager.Instance, "points"));
        }

        [Fact]
        public void Job13_PickupsAndBreakables()
        {
            using var p = new Play("stage");
            float full = Player.GetHealth();
            Vector3 box = At(-2.5f, 0);
            p.Do(Walk("w", 2));
            // Walking up two units picks up the coin, and the coin counter shows 5.
            Assert.Equal("5", HudManager.Instance.CoinsUpdadeText.text);
            Assert.Contains("coin", p.Screen());
            p.Do(Walk("s", 4));
            // Walking down four units uses up the potion even at full health.
            Assert.Equal(0, Count("Potion"));
            Assert.Equal(full, Player.GetCurrentHealth());
            p.Do(Aim(box) + "\nhold leftButton\nframes 90\nrelease leftButton");
            // Shooting the box at x=-2.5 breaks it, leaving either at least five coins or one
            // mimic.
            Assert.Equal(0, Count("WoodenBox"));
            Assert.True(Count("Coin(Clone)") >= 5 || Count("Mimic(Clone)") == 1);
        }

        [Fact]
        public void PotionHealsAThird_BoxMayHoldAMimic()
        {
            using var p = new Play("stage", () => PlayerPrefs.SetInt("WeaponDataIndex", 1));
            WoodenBox box = p.Find<WoodenBox>("WoodenBox");
            // A mimic chance of 1 and 1 health make a single shot break the box and always release
            // a mimic with no coins.
            Kit.Set(box, "mimicChance", 1f, "currentHealth", 1f);
            p.Do(Aim(box.transform.position) + "\npress leftButton\nframes 30");
            Assert.Equal(1, Count("Mimic(Clone)"));
            Assert.Equal(0, Count("Coin(Clone)"));
            Player.AddCurrentHealth(-Player.GetHealth() / 2);
            p.Do(Walk("s", 2));
            // At half health a potion heals a third of the maximum: 1/2 + 1/3 = 5/6 of maximum
            // health.
            Assert.Equal(Player.GetHealth() * 5 / 6, Player.GetCurrentHealth(), 3);
        }

        [Fact]
        public void CageNpc_DialogueGivesRewardAndGunBack_OnAnyFrame()
        {
            // Repeats with 0 to 5 extra frames so the dialogue is checked at different frame
            // offsets.
            foreach (int wait in Enumerable.Range(0, 6))
            {
                using var p = new Play("stage");
                Weapon gun = Player.GetComponentInChildren<Weapon>();
                // Picks the NPC nearest the spot the walk below reaches.
                NpcController npc = Object.FindObjectsOfType<NpcController>().OrderBy(n => Vector3.Distance(n.transform.position, At(2.5f, 2.5f))).First();
                p.Do(Walk("w d", 3.2f) + "\nframes " + (2 + wait));
                // During the dialogue the gun is disabled; after it ends the NPC is gone, the gun,
                // speed and time are back, and exactly one reward has appeared.
                Assert.False(gun.CanUseGun);
                Assert.Contains("text NpcText: T", p.Screen());
                p.Do("press e\nclick NpcNext\nframes 2");
                Assert.True(npc == null);
                Assert.True(gun.CanUseGun);
                Assert.True(Player.GetSpeed() > 0);
                Assert.False(Player.GetComponent<UpgradeController>().IsTimePaused);
                Assert.Equal(1, Count("Coin(Clone)") + Count("Potion(Clone)") + (HudManager.Instance.CoinsUpdadeText.text == "5" ? 1 : 0));
            }
        }

        [Fact]
        public void Job21_WorldEffects()
        {
            using var p = new Play("stage");
            // Walking plays both hard and soft step sounds, and standing still for 60 frames plays
            // none.
            Assert.Matches("sounds: step hard, .*step soft", p.Do(Walk("d", 3) + "\nscreen"));
            Assert.DoesNotContain("step", p.Do("frames 60\nscreen"));
            string[] walls = Regex.Matches(p.Screen(), @"sprite Wall at \S+ animator (wall \w+) speed 1.00").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(4, walls.Length);
            // All four walls play the same animation at speed 1.
            Assert.Single(walls.Distinct());
            string paused = p.Do("press escape\nscreen");
            // Pausing sets every wall animator and the box to speed 0, and unpausing sets the box
            // back to 1.
            Assert.Equal(4, Regex.Matches(paused, @"sprite Wall at \S+ animator wall \w+ speed 0.00").Count);
            Assert.Contains("sprite WoodenBox at -2.50,0.00 animator none speed 0.00", paused);
            Assert.Contains("sprite WoodenBox at -2.50,0.00 animator none speed 1.00", p.Do("press escape\nscreen"));
        }
    }
}
