/*
 * Builds the level-up card system: tiered CardSO assets, five stands with their StandSO and magic
 * prefabs, four Card prefabs, and ManagerCards and ManagerUpgrade with icon rows under the HUD.
 * Tier 1 cards of every kind go to one pool and tiers 2 and up go to a second, and each Card gets
 * its own copy of both lists. Stand cards carry a StandSO from StandSpells and a prefab from
 * StandPrefab, which needs the player already built. Spell supplies the shared Magic settings and
 * appends each ability's own fields after them.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Level-up cards: ManagerCards with four Card prefabs sharing CardSO pools, and ManagerUpgrade with its icon rows.</summary>
        private static void StageCards(GameObject hud)
        {
            // pool holds only tier 1 cards and plus holds every higher tier; Tiers fills both.
            List<CardSO> pool = new List<CardSO>();
            List<CardSO> plus = new List<CardSO>();
            // Makes one CardSO per value, with tier i taking values[i - 1]; for example, attack
            // with {2, 3, 4, 5} makes attack 1 to attack 4 with values 2 to 5, and only attack 1
            // enters pool.
            void Tiers(string name, string pt, int type, string desc, float[] values, StandSO stand = null, GameObject prefab = null)
            {
                for (int tier = 1; tier <= values.Length; tier++)
                {
                    // The asset name carries the tier, while the name field stays the bare name
                    // shared by every tier. isStand is true exactly when a StandSO is passed.
                    // Names get English and Portuguese entries, and descriptions only English.
                    CardSO card = Kit.Asset<CardSO>(name + " " + tier, "name", name, "value", values[tier - 1], "type", type, "tier", tier,
                        "description", desc, "icon", Kit.Sprite(name + " icon"), "iconCard", Kit.Sprite(name + " card"),
                        "standSO", stand, "stand", prefab, "isStand", stand != null,
                        "localizedNames", new List<LocalizedText> { new LocalizedText { languageCode = "en", text = name }, new LocalizedText { languageCode = "pt", text = pt } },
                        "localizedDescriptions", new List<LocalizedText> { new LocalizedText { languageCode = "en", text = desc } });
                    (tier == 1 ? pool : plus).Add(card);
                }
            }
            // Type is 2 for the four stat cards, 0 for the effect cards and 1 for stands;
            // ManagerUpgrade has icon rows for types zero and one.
            Tiers("attack", "ataque", 2, "More attack", new[] { 2f, 3, 4, 5 });
            Tiers("health", "vida", 2, "More max health", new[] { 20f, 30, 40, 50 });
            Tiers("speed", "velocidade", 2, "Move faster", new[] { 0.1f, 0.15f, 0.2f, 0.25f });
            Tiers("defense", "defesa", 2, "More defense", new[] { 1f, 2, 3, 4 });
            Tiers("regeneration", "regeneração", 0, "Heal over time", new[] { 2f, 4, 6, 8 });
            Tiers("criticalchance", "crítico", 0, "Critical hits", new[] { 2f, 3, 4, 5 });
            Tiers("dodgechance", "esquiva", 0, "Dodge hits", new[] { 2f, 3, 4, 5 });
            Tiers("reloadspeed", "recarga", 0, "Reload faster", new[] { 0.1f, 0.2f, 0.3f, 0.4f });
            Tiers("vampirsm", "vampirismo", 0, "Heal on hit", new[] { 0.1f, 0.15f, 0.2f, 0.25f });
            Tiers("paralyze", "paralisia", 0, "Stun on hit", new[] { 2f, 3, 4, 5 });
            Tiers("bleeding", "sangramento", 0, "Bleed on hit", new[] { 2f, 3, 4, 5 });
            Tiers("fragmentation", "fragmentação", 0, "Bullets split", new[] { 2f, 3, 4, 5 });
            Tiers("rebound", "ricochete", 0, "Bullets bounce back", new[] { 1f, 2, 3, 4 });
            Tiers("Fire Bullet", "Bala de Fogo", 0, "Hits set fire", new[] { 1f, 2, 3, 4 });
            // Four zeros give each stand four tiers, all with value 0, so stand cards differ by
            // tier and StandSO, not by value.
            float[] standTiers = { 0, 0, 0, 0 };
            foreach (var (name, type) in new[] { ("Pheonix Riffs", StandBehaviour.StandType.PhoenixRiffs), ("Shadow Whisper", StandBehaviour.StandType.ShadowWhisper),
                ("Thunder Rose", StandBehaviour.StandType.ThunderRose), ("Dragon Zeppelin", StandBehaviour.StandType.DragonZeppelin), ("Queen Clock", StandBehaviour.StandType.QueenClock) })
            {
                StandSO so = StandSpells(name, type);
                // The stand name serves as both the English and the Portuguese name; the prefab
                // name drops spaces, so Queen Clock becomes QueenClock.
                Tiers(name, name, 1, "A stand fights beside you", standTiers, so, StandPrefab(name.Replace(" ", "")));
            }
            // The Reapet card stays out of both pools and goes to ManagerCards as cardRepeat; it
            // sets no value or icon field.
            CardSO repeat = Kit.Asset<CardSO>("Reapet", "name", "Reapet", "type", 2, "tier", 1, "description", "+50 coins", "iconCard", Kit.Sprite("coins card"),
                "localizedNames", new List<LocalizedText> { new LocalizedText { languageCode = "en", text = "Coins" }, new LocalizedText { languageCode = "pt", text = "Moedas" } },
                "localizedDescriptions", new List<LocalizedText> { new LocalizedText { languageCode = "en", text = "+50 coins" } });

            Transform slots = Kit.Ui("CardSlots", hud.transform).transform;
            // Each character of ABCD gives one card, CardA to CardD, and all four draw from the
            // same pools.
            List<GameObject> cards = "ABCD".Select(c => StageCard("Card" + c, pool, plus)).ToList();
            Kit.Add<ManagerCards>(Kit.Obj("ManagerCards"), "m_Target", slots, "cards", cards, "cardRepeat", repeat,
                "coverTier", new[] { Kit.Sprite("cover bronze"), Kit.Sprite("cover silver"), Kit.Sprite("cover gold"), Kit.Sprite("cover diamond") });

            // ManagerUpgrade receives this prefab together with the type-zero and type-one rows,
            // both children of the HUD.
            GameObject icon = Kit.Prefab("CardIcon");
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            icon.AddComponent<CardIcon>().tierText = Kit.Text("IconTier", icon.transform);
            Kit.Add<ManagerUpgrade>(Kit.Obj("ManagerUpgrade"), "cardIconPrefab", icon,
                "iconsTypeZero", Kit.Ui("IconsTypeZero", hud.transform).transform, "iconsTypeOne", Kit.Ui("IconsTypeOne", hud.transform).transform);
        }

        /// <summary>One Card prefab: tinted background, button, tier cover and a front with icon, name and description.</summary>
        private static GameObject StageCard(string name, List<CardSO> pool, List<CardSO> plus)
        {
            GameObject go = Kit.Prefab(name);
            RectTransform rect = go.AddComponent<RectTransform>();
            Image bg = go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            Image cover = Kit.Image("Cover", go.transform);
            GameObject front = Kit.Ui("Front", go.transform);
            // pool.ToList() and plus.ToList() give each card its own lists, so changing one card's
            // lists leaves the shared pools and the other cards untouched.
            Kit.Add<Card>(go, "coverTier", cover, "cardSO", pool.ToList(), "cardSOTierPlus", plus.ToList(), "button", button,
                "icon", Kit.Image("CardArt", front.transform), "nameText", Kit.Text("CardName", front.transform),
                "descriptionText", Kit.Text("CardDescription", front.transform), "imageBg", bg, "_card", rect, "front", front);
            return go;
        }

        /// <summary>A stand prefab: sprite, animator, shiny and time-pause particles, and a StandBehaviour whose StandSO the card sets.</summary>
        private static GameObject StandPrefab(string name)
        {
            GameObject go = Kit.Prefab(name);
            go.tag = "Stand";
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            sprite.sprite = Kit.Sprite(name.ToLower());
            Kit.Add<ManagerAnimation>(go, "animator", go.AddComponent<Animator>());
            // Reads the static player, so this would throw unless StagePlayer ran first; every
            // stand is given standPoint[0].
            Kit.Add<StandBehaviour>(go, "sprite", sprite, "clipShiny", Kit.Clip("shiny"), "point", player.GetComponent<PlayerBehaviour>().standPoint[0],
                "particleShiny", Kit.Obj("Shiny", go.transform).AddComponent<ParticleSystem>(),
                "timePausedParticle", Kit.Obj("TimePaused", go.transform).AddComponent<ParticleSystem>(),
                "regenerationTimer", 3f, "currRegenerationTimer", 3f, "fireTrailSpacing", 0.5f, "minDistance", 0.1f);
            return go;
        }

        /// <summary>A stand's StandSO with the Magic projectiles its abilities fire by index and its delays.</summary>
        private static StandSO StandSpells(string name, StandBehaviour.StandType type)
        {
            string n = name.Replace(" ", "");
            GameObject[] magic;
            // Each case builds the ability prefabs in the order the StandSO indexes them; Queen
            // Clock falls to default and gets only one.
            switch (type)
            {
                case StandBehaviour.StandType.PhoenixRiffs:
                    // Fields after the stand name are passed after Spell's shared ones; for
                    // example, the Fireball gets speed 6 where the shared list has 0.
                    magic = new[] { Spell(n + "Fireball", name, "speed", 6f), Spell(n + "RedMagic", name, "isFollow", false, "stopTimer", 0f),
                        Spell(n + "FireWall", name, "speed", 3f, "indestructible", true), Spell(n + "FireTrail", name, "isFollow", false, "indestructible", true) };
                    break;
                case StandBehaviour.StandType.ShadowWhisper:
                    // ShadowWalk is built first because the Bolt refers to it as shadowMagic, with
                    // a duration of 2.
                    GameObject shadow = Spell(n + "ShadowWalk", name, "isFollow", false, "indestructible", true);
                    magic = new[] { Spell(n + "Bolt", name, "speed", 6f, "isShadow", true, "shadowMagic", shadow, "shadowMagicDuration", 2),
                        Spell(n + "Smoke", name, "speed", 2f, "indestructible", true), Spell(n + "BlackHole", name, "isFollow", false, "indestructible", true, "lifeTimer", 5f) };
                    // Only magic[2], the BlackHole, gets a MagicGameObject with that name.
                    Kit.Add<MagicGameObject>(magic[2], "magicName", "BlackHole");
                    break;
                case StandBehaviour.StandType.ThunderRose:
                    magic = new[] { Spell(n + "Hammer", name, "speed", 5f, "isHammer", true, "indestructible", true, "clipTap", Kit.Clip("hammer tap")),
                        Spell(n + "ShockWave", name, "isFollow", false, "indestructible", true), Spell(n + "Axel", name, "speed", 4f, "indestructible", true) };
                    break;
                case StandBehaviour.StandType.DragonZeppelin:
                    magic = new[] { Spell(n + "Breath", name, "speed", 7f), Spell(n + "Ember", name, "speed", 4f), Spell(n + "Roar", name, "isFollow", false, "indestructible", true) };
                    break;
                default:
                    // The stand argument here is ClockSword rather than the stand's name, so this
                    // Magic's nameStand differs from the other stands'.
                    magic = new[] { Spell(n + "ClockSword", "ClockSword", "speed", 6f) };
                    break;
            }
            // Every stand shares the delays 1.5, 4 and 6. Its controllers come from the lowercased
            // name without spaces, for example thunderrose and thunderrose shiny.
            return Kit.Asset<StandSO>(n, "standType", type, "controller", Kit.Anim(n.ToLower()), "controllerShiny", Kit.Anim(n.ToLower() + " shiny"),
                "magicProjectiles", magic.ToList(), "delays", new List<float> { 1.5f, 4f, 6f });
        }

        /// <summary>A Magic projectile prefab: hidden sprite and collider until it is released, tag Bullet so enemies take its hit.</summary>
        private static GameObject Spell(string name, string stand, params object[] fields)
        {
            GameObject go = Kit.Prefab(name);
            go.tag = "Bullet";
            go.layer = 12;
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            sprite.sprite = Kit.Sprite(name.ToLower());
            sprite.enabled = false;
            CapsuleCollider2D body = go.AddComponent<CapsuleCollider2D>();
            body.isTrigger = true;
            body.size = new Vector2(0.3f, 0.3f);
            body.enabled = false;
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BulletProperties>();
            // Shared Magic settings: speed 0, range 5, a life of 2 s, a stop of 0.3 s, and layer 7
            // as the enemy mask.
            object[] common = { "sprite", sprite, "capsuleCollider2D", body, "nameStand", stand, "speed", 0f, "range", 5f, "lifeTimer", 2f, "stopTimer", 0.3f,
                "enemyLayer", (LayerMask)(1 << 7), "clipShoot", Kit.Clip("magic") };
            // Concat puts the caller's fields after the shared ones in a single name/value array.
            Kit.Add<Magic>(go, common.Concat(fields).ToArray());
            return go;
        }
    }
}
