/*
 * Builds the stage scene in code around the player's position, so `player` must be set before
 * StageWorld runs. StageWorld first makes prefabs through helper methods: pickups, enemy assets
 * and enemy prefabs, the bullet pool, and the caged NPC with its dialogue. It then places a cage,
 * a spawner, a coin, a potion, a wooden box, two ground zones and four walls. Body is the shared
 * step that sets tag, layer, one collider and an optional Rigidbody2D, and Pickup, Enemy, Ground
 * and Walls all go through it. Prefabs made earlier become field values of later ones, so the coin
 * and potion must exist before the NPC, the NPC before the cage, and the cage before the spawner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each mask is a bit shift of a layer number: 1 &lt;&lt; 3 is 8 and 1 &lt;&lt; 6 is 64, so
        /// PlayerOrInvulnerable is 72 and matches either layer. WallMask (1 &lt;&lt; 10, 1024)
        /// matches layer 10, which Walls gives the walls, so the enemies' obstacleLayer sees them.
        /// </summary>
        private static readonly LayerMask PlayerMask = 1 << 3, PlayerOrInvulnerable = 1 << 3 | 1 << 6, InvulnerableMask = 1 << 6, WallMask = 1 << 10;

        /// <summary>The stage's world: enemy spawner, pool, pickups, breakables, a caged NPC, ground zones and walls.</summary>
        private static void StageWorld()
        {
            // Read once; every placement below is an offset from it, for example the cage at p +
            // (2.5, 2.5) and the walls 12 and 8 units out.
            Vector3 p = player.transform.position;
            // Both come back as out parameters and are passed to every Enemy call, so all enemies
            // share one shatter prefab and one XP drop prefab.
            WorldPrefabs(out GameObject shatter, out GameObject xp);
            // EnemyPool also creates the ObjectPool scene object; only the bullet prefab comes
            // back, and it becomes the ranged enemy's projectilePrefab.
            GameObject enemyBullet = EnemyPool();
            // Through Pickup the coin gets a 0.2 trigger circle on layer 11 with tag "Coletable",
            // and no Rigidbody2D.
            GameObject coin = Pickup("Coin", 0.2f);
            Kit.Add<Coin>(coin, "coinValue", 5, "coinAudio", Kit.Clip("coin"));
            // The layer mask is 72 (layers 3 and 6), the same one the XP drop gets.
            Kit.Add<MoveToPlayer>(coin, "radius", 1f, "delayTimer", 0.2f, "layer", PlayerOrInvulnerable);
            GameObject potion = Pickup("Potion", 0.25f);
            Kit.Add<Potion>(potion, "healAudio", Kit.Clip("heal"));

            // Arguments in order: health 20, speed 1, attack 12, defense 1, bounty 10; the type is
            // left at Foe's default, Witch.
            EnemySO zombie = Foe("Zombie", 20, 1, 12, 1, 10);
            // Two time windows that meet at 60: from 0 to 60 only the zombie is listed, and from
            // 60 to 100000 the zombie or the cowboy.
            GameObject melee = Enemy<EnemyBehaviour>("Enemy", shatter, xp, "enemySOConfigs", new List<EnemyBehaviour.EnemySOConfig>
            {
                new EnemyBehaviour.EnemySOConfig { minTime = 0, maxTime = 60, availableEnemies = new List<EnemySO> { zombie } },
                new EnemyBehaviour.EnemySOConfig { minTime = 60, maxTime = 100000, availableEnemies = new List<EnemySO> { zombie, Foe("Cowboy", 30, 1.2f, 15, 2, 14) } }
            });
            // The mimic prefab goes only to the wooden box below, not to the spawner's enemy list.
            GameObject mimic = Enemy<EnemyBehaviour>("Mimic", shatter, xp, "useRandomSO", true, "enemySO", new[] { Foe("Mimic", 25, 1.5f, 14, 1, 20) });
            // The generic constraint on Enemy means RangedEnemyBehavior must derive from
            // EnemyBehaviour; this prefab carries two Foe assets in its enemySO array.
            GameObject ranged = Enemy<RangedEnemyBehavior>("Shooter", shatter, xp, "useRandomSO", true,
                "enemySO", new[] { Foe("Gunslinger", 18, 1, 10, 1, 12), Foe("Bandit", 22, 1.1f, 12, 1, 14) }, "projectilePrefab", enemyBullet, "attackRange", 3f);
            // The gun sprite is a child of the finished ranged prefab, so it can only be made
            // after Enemy returns. The next line then hands both its GameObject and its
            // SpriteRenderer to the behaviour under the names as written.
            SpriteRenderer gun = Kit.Sprite("EnemyGun", ranged.transform, 0.2f, 0, "revolver");
            Kit.Set(ranged.GetComponent<RangedEnemyBehavior>(), "weaponObjct", gun.gameObject, "weaponSprite", gun);

            // The poison spell is a 0.2 trigger circle with a Rigidbody2D on layer 0, tagged
            // Contemptible.
            GameObject spell = Kit.Prefab("PoisonSpell");
            Body(spell, "Contemptible", 0, 0.2f, true, true);
            spell.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("poison");
            Kit.Add<ManagerAnimation>(spell, "animator", spell.AddComponent<Animator>());
            spell.AddComponent<EnemyProjectile>();
            GameObject boom = Kit.Prefab("Explosion");
            boom.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("explosion");
            // Makes one EnemySO per EnemyType value, named after that value and carrying that
            // type, all with the same stats (40, 0.8, 14, 2, 30). With nine enum values this gives
            // nine assets.
            EnemySO[] types = System.Enum.GetValues(typeof(EnemyType)).Cast<EnemyType>().Select(t => Foe(t.ToString(), 40, 0.8f, 14, 2, 30, t)).ToArray();
            // The special enemy gets all nine assets, plus the explosion and poison spell prefabs
            // made just above.
            GameObject special = Enemy<EnemySpecialBehaviour>("Special", shatter, xp, "enemySO", types, "bounty", 30f, "explosionPrefab", boom, "poisonSpellPrefab", spell);

            // Npc needs the coin and potion because its dialogue drops them.
            GameObject npc = Npc(coin, potion);
            GameObject cage = Kit.Prefab("Cage");
            Body(cage, "Untagged", 0, 0.4f, false, true);
            cage.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("cage");
            // Kit.Add's return value is used here, so the cage's ManagerAnimation is created and
            // passed as the Cage's anim in one expression. The NPC prefab is what the cage holds.
            Kit.Add<Cage>(cage, "npcPrefab", npc, "health", 3f, "anim", Kit.Add<ManagerAnimation>(cage, "animator", cage.AddComponent<Animator>()));
            // Renamed after copying, since Instantiate names the copy with a "(Clone)" suffix.
            Object.Instantiate(cage, p + new Vector3(2.5f, 2.5f), Quaternion.identity).name = "Cage";

            // The spawner sits at p. Body with size 0 gives it a BoxCollider2D, which is then
            // resized to a 24×16 trigger centred on p.
            GameObject spawner = Kit.Obj("Spawner", null, p.x, p.y);
            Body(spawner, "Contemptible", 0, 0, true, false).GetComponent<BoxCollider2D>().size = new Vector2(24, 16);
            // Four spawn points as children of the spawner, 5 units left and right and 4 units up
            // and down.
            Transform[] points = new[] { new Vector2(5, 0), new Vector2(-5, 0), new Vector2(0, 4), new Vector2(0, -4) }
                .Select(v => Kit.Obj("SpawnPoint", spawner.transform, v.x, v.y).transform).ToArray();
            // The spawner's enemy list is melee, special, ranged in that order, and it also gets
            // the cage prefab.
            Kit.Add<SpawnerController>(spawner, "enemies", new[] { melee, special, ranged }, "spawners", points, "cagePrefab", cage);

            // These are scene copies; the coin and potion prefabs above stay as templates for the
            // box, the NPC and the spawner.
            Object.Instantiate(coin, p + new Vector3(0, 1.5f), Quaternion.identity).name = "Coin";
            Object.Instantiate(potion, p + new Vector3(0, -1.5f), Quaternion.identity).name = "Potion";
            // The box sits 2.5 units left of the player.
            GameObject box = Kit.Obj("WoodenBox", null, p.x - 2.5f, p.y);
            // A solid 0.5 circle with a Rigidbody2D, unlike the pickups, which are triggers.
            Body(box, "Untagged", 0, 0.5f, false, true);
            box.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("box");
            Kit.Add<ManagerAnimation>(box, "animator", box.AddComponent<Animator>());
            Kit.Add<WoodenBox>(box, "coinPrefab", coin, "mimicPrefab", mimic, "health", 3f, "spawnRadius", 0.6f);

            // GroundHard is centred 6 left with width 16, so it spans p.x − 14 to p.x + 2.
            // GroundSoft is centred 7 right with width 10, spanning p.x + 2 to p.x + 12. The two
            // meet at p.x + 2.
            Ground("GroundHard", p.x - 6, p.y, 16);
            Ground("GroundSoft", p.x + 7, p.y, 10);
            // With w 12 and h 8 the walls stand at ±12 on x and ±8 on y, which encloses the same
            // 24×16 area as the spawner's trigger.
            Walls(p, 12, 8);
        }

        /// <summary>Shatter piece and XP drop prefabs, shared by every enemy of the scene.</summary>
        private static void WorldPrefabs(out GameObject shatter, out GameObject xp)
        {
            // The shard gets a Rigidbody2D but no collider.
            shatter = Kit.Prefab("Shatter");
            shatter.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("shard");
            shatter.AddComponent<Rigidbody2D>();
            xp = Pickup("Xp", 0.2f);
            // The four sprites go from small to huge in that order. The particle system sits on a
            // child named Sparkle.
            Kit.Add<Xp>(xp, "particle", Kit.Obj("Sparkle", xp.transform).AddComponent<ParticleSystem>(), "spriteRenderer", xp.GetComponent<SpriteRenderer>(),
                "xpSprites", new[] { Kit.Sprite("xp small"), Kit.Sprite("xp medium"), Kit.Sprite("xp large"), Kit.Sprite("xp huge") },
                "radius", 1f, "layer", PlayerOrInvulnerable, "delayTimer", 0.3f);
        }

        /// <summary>The ObjectPool and its EnemyBullet prefab (with a trail), which it returns.</summary>
        private static GameObject EnemyPool()
        {
            // A 0.12 trigger circle on layer 12 with no Rigidbody2D.
            GameObject bullet = Kit.Prefab("EnemyBullet");
            Body(bullet, "Contemptible", 12, 0.12f, true, false);
            bullet.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("enemy bullet");
            GameObject trail = Kit.Obj("Trail", bullet.transform);
            trail.AddComponent<TrailRenderer>();
            Kit.Add<EnemyBullet>(bullet, "trail", trail);
            // The pool is its own root object, set up with the bullet as its projectile prefab.
            Kit.Add<ObjectPool>(Kit.Obj("ObjectPool"), "projectilePrefab", bullet);
            return bullet;
        }

        /// <summary>
        /// A size above 0 adds a CircleCollider2D with that radius. A size of 0 or below adds a
        /// BoxCollider2D at its default size, which the spawner, ground and walls then resize
        /// through the returned object. Exactly one collider is added per call.
        /// </summary>
        private static GameObject Body(GameObject go, string tag, int layer, float size, bool trigger, bool rigid)
        {
            go.tag = tag;
            go.layer = layer;
            Collider2D c = size > 0 ? go.AddComponent<CircleCollider2D>() : go.AddComponent<BoxCollider2D>();
            // Only the circle case is sized here; the box case keeps its default size.
            if (c is CircleCollider2D circle) circle.radius = size;
            c.isTrigger = trigger;
            if (rigid) go.AddComponent<Rigidbody2D>();
            return go;
        }

        /// <summary>
        /// The sprite name is the lowercased prefab name, so "Coin" looks up "coin".
        /// </summary>
        private static GameObject Pickup(string name, float size)
        {
            GameObject go = Body(Kit.Prefab(name), "Coletable", 11, size, true, false);
            go.AddComponent<SpriteRenderer>().sprite = Kit.Sprite(name.ToLower());
            return go;
        }

        /// <summary>
        /// The asset takes the given name, and its animation is looked up by the lowercased name,
        /// so "Cowboy" looks up "cowboy". The type defaults to Witch.
        /// </summary>
        private static EnemySO Foe(string name, float health, float speed, float attack, float defense, float bounty, EnemyType type = EnemyType.Witch)
        {
            return Kit.Asset<EnemySO>(name, "health", health, "speed", speed, "attack", attack, "defense", defense, "bounty", bounty,
                "anim", Kit.Anim(name.ToLower()), "enemyType", type);
        }

        /// <summary>An enemy prefab (tag and layer Enemy, body, sprite, animator, health bar and level text, blood) with its behaviour;
        /// like an editor prefab it holds a health above 0 until its Start sets the real one.</summary>
        private static GameObject Enemy<T>(string name, GameObject shatter, GameObject xp, params object[] fields) where T : EnemyBehaviour
        {
            // Every enemy is tagged Enemy on layer 7, with a solid 0.4 circle and a Rigidbody2D.
            GameObject go = Body(Kit.Prefab(name), "Enemy", 7, 0.4f, false, true);
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            sprite.sprite = Kit.Sprite(name.ToLower());
            // If the caller's fields hold the string "healthBar" (as a name or as a value), no HUD
            // is made, and the common healthBar and levelText become null.
            Transform hud = fields.Contains("healthBar") ? null : Kit.Ui("EnemyHUD", go.transform).transform;
            // Name/value pairs that every enemy shares. Within this array each name must directly
            // precede its value.
            object[] common =
            {
                "maxHealth", 10f, "currentHealth", 10f,
                "anim", Kit.Add<ManagerAnimation>(go, "animator", go.AddComponent<Animator>()), "spriteRenderer", sprite,
                "bloodParticle", Kit.Obj("Blood", go.transform).AddComponent<ParticleSystem>(),
                "healthBar", hud ? Kit.Image("EnemyHealth", hud) : null, "levelText", hud ? Kit.Text("EnemyLevel", hud) : null,
                "whiteFlashMaterial", new Material { name = "white flash" }, "shatterPiecePrefab", shatter, "dropXp", xp,
                "layerPlayer", PlayerMask, "layerInvulnerable", InvulnerableMask, "radius", 5f, "obstacleLayer", WallMask, "detectionDistance", 0.6f,
                "clipAttack", Kit.Clip("enemy attack"), "clipHit", Kit.Clip("enemy hit"), "clipDie", Kit.Clip("enemy die")
            };
            // The caller's pairs are appended after the common ones, so a name given in both
            // appears twice in the array.
            Kit.Add<T>(go, common.Concat(fields).ToArray());
            return go;
        }

        /// <summary>The caged NPC: NpcController, a DetectPlayerRaycast that opens its dialogue, and the dialogue that gives a reward and the gun back.</summary>
        private static GameObject Npc(GameObject coin, GameObject potion)
        {
            // The NPC asset and its two animations all come from the "prisoner" name.
            NpcSO npcSO = Kit.Asset<NpcSO>("prisoner", "anim", Kit.Anim("prisoner"), "animFrame", Kit.Anim("prisoner frame"));
            GameObject npc = Kit.Prefab("Npc");
            npc.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("prisoner");
            npc.AddComponent<Animator>();
            Kit.Add<NpcController>(npc, "npcSO", npcSO);
            GameObject panel = Kit.Ui("NpcDialogue", npc.transform);
            // The dialogue panel starts inactive.
            panel.SetActive(false);
            // The two dialogue assets are listed as "thanks" then "reward".
            NpcDialogueController dialogue = Kit.Add<NpcDialogueController>(panel, "dialogueText", Kit.Text("NpcText", panel.transform),
                "spriteImage", Kit.Image("NpcFace", panel.transform), "animator", Kit.Ui("NpcFrame", panel.transform).AddComponent<Animator>(),
                "canPlayerPaused", true, "foodPrefab", potion, "coinPrefab", coin, "npcPrefab", npc,
                "dialogueSOList", new[] { Lines("thanks", "Thanks for freeing me!", "Obrigado por me soltar!"), Lines("reward", "Take this, partner.", "Fique com isto, parceiro.") });
            // The button is wired to the dialogue's OnNextButtonPressed, so it can only be made
            // after the dialogue exists. That is why nextButton and onDialogueEnd are set
            // afterwards rather than in the Add call. The button starts hidden.
            Button next = Kit.Button("NpcNext", panel.transform, dialogue.OnNextButtonPressed);
            next.gameObject.SetActive(false);
            // Listeners are added in this order: first PlayerCanMoveInGame, then DropIten.
            UnityEvent end = new UnityEvent();
            end.AddListener(dialogue.PlayerCanMoveInGame);
            end.AddListener(dialogue.DropIten);
            Kit.Set(dialogue, "nextButton", next.gameObject, "onDialogueEnd", end);
            // The NPC's detector gets the panel as menuHud and the hidden next button as
            // firstButton, with a radius of 1, and reuses the player and invulnerable masks.
            Kit.Add<DetectPlayerRaycast>(npc, "menuHud", panel, "firstButton", next.gameObject, "radius", 1f,
                "playerLayer", PlayerMask, "invulnerableLayer", InvulnerableMask, "npcInGame", true);
            return npc;
        }

        /// <summary>
        /// Each dialogue asset holds one sentence per language under the keys "en" and "pt". The
        /// image lists are empty rather than null, and every asset uses the same "prisoner face"
        /// sprite.
        /// </summary>
        private static DialogueSO Lines(string name, string en, string pt)
        {
            return Kit.Asset<DialogueSO>(name, "sprite", Kit.Sprite("prisoner face"), "localizedDialogues", new List<DialogueSO.LocalizedSentences>
            {
                new DialogueSO.LocalizedSentences { languageKey = "en", sentences = new List<string> { en }, sentenceImages = new List<Sprite>() },
                new DialogueSO.LocalizedSentences { languageKey = "pt", sentences = new List<string> { pt }, sentenceImages = new List<Sprite>() }
            });
        }

        /// <summary>A ground zone for FootStep: a trigger on the GroundHard or GroundSoft layer that bullets ignore.</summary>
        private static void Ground(string name, float x, float y, float width)
        {
            // The layer is looked up from the object's own name, so GroundHard and GroundSoft must
            // exist as named layers. Each zone is a trigger box of the given width and height 24.
            Body(Kit.Obj(name, null, x, y), "Contemptible", LayerMask.NameToLayer(name), 0, true, false).GetComponent<BoxCollider2D>().size = new Vector2(width, 24);
        }

        /// <summary>Four walls on the Wall layer whose animator SpawnerRandomizeAnimator picks and ManagerAnimation freezes in a pause.</summary>
        private static void Walls(Vector3 p, float w, float h)
        {
            // Each entry is {x, y, width, height}. Top and bottom are 2w long and 1 thick; the
            // sides are 1 wide and 2h tall. For w 12 and h 8 that gives 24×1 at y ±8 and 1×16 at x
            // ±12.
            GameObject walls = Kit.Obj("Walls", null, p.x, p.y);
            List<GameObject> list = new List<GameObject>();
            foreach (float[] v in new[] { new[] { 0, h, 2 * w, 1 }, new[] { 0, -h, 2 * w, 1 }, new[] { w, 0, 1, 2 * h }, new[] { -w, 0, 1, 2 * h } })
            {
                GameObject wall = Kit.Sprite("Wall", walls.transform, v[0], v[1], "wall").gameObject;
                // Solid box colliders on layer 10 with no Rigidbody2D.
                Body(wall, "Untagged", 10, 0, false, false).GetComponent<BoxCollider2D>().size = new Vector2(v[2], v[3]);
                Kit.Add<ManagerAnimation>(wall, "animator", wall.AddComponent<Animator>());
                list.Add(wall);
            }
            // All four walls go into one list with three animator controllers to choose from.
            Kit.Add<SpawnerRandomizeAnimator>(walls, "wall", list, "controller", new[] { Kit.Anim("wall wood"), Kit.Anim("wall stone"), Kit.Anim("wall adobe") });
        }
    }
}
