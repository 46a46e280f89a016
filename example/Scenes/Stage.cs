/*
 * Builds the playable run. Stage and Boss share StageCommon, which makes the managers, HUD, game
 * and score managers, player and level-up cards, and then each adds its own world. StageCommon
 * must build the player before StageCards, because the stand prefabs read the static player's
 * first stand point. StagePlayer arms the player with one Gun prefab from StageGun, which builds
 * its shot prefabs with StageShot and its three WeaponSO assets with StageWeapon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Set by StageCommon and read by StandPrefab; it holds the player built most recently.
        /// </summary>
        private static GameObject player;

        private static void Stage()
        {
            StageCommon();
            StageWorld();
        }

        private static void Boss()
        {
            StageCommon();
            BossWorld();
        }

        /// <summary>What the stage and the boss arena share: managers, run flow, HUD, cards, upgrades and the armed player.</summary>
        private static void StageCommon()
        {
            MenuManager menu = Managers();
            // The active scene's name goes to GameManager, so the same setup serves both the stage
            // scene and the boss scene.
            string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            GameObject hud = StageHud(out GameObject pauseMenu, out GameObject optionsMenu, out GameObject resume, out GameObject camping);
            // The pause menu's Resume button and the end screen's Camping button become
            // MenuManager's first buttons, which Managers leaves to its caller.
            Kit.Set(menu, "pauseMenuFirstButton", resume, "endGameHUDFirstButton", camping);
            Kit.Add<GameManager>(Kit.Obj("GameManager"), "sceneName", scene, "pauseMenu", pauseMenu, "optionsMenu", optionsMenu, "levelUpClip", Kit.Clip("level up"));
            Kit.Add<ScoreManager>(Kit.Obj("ScoreManager"), "pointsPerCoin", 10);
            // Assigned before StageCards, which builds stand prefabs from the player's stand
            // points.
            player = StagePlayer();
            StageCards(hud);
        }

        /// <summary>The player: body on the Player layer, stats, roll, upgrades, levels, footsteps, stand points and the gun.</summary>
        private static GameObject StagePlayer()
        {
            GameObject go = Kit.Obj("Player");
            go.tag = "Player";
            go.layer = 3;
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 0.3f;
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            sprite.sprite = Kit.Sprite("cowboy");
            ManagerAnimation anim = Kit.Add<ManagerAnimation>(go, "animator", Kit.Add<Animator>(go, "runtimeAnimatorController", PlayerAnim()));
            List<Transform> points = new List<Transform>();
            // Four stand points sit on the diagonals one unit from the player, and StandPrefab
            // uses the first one, (-1, 1).
            foreach (Vector2 v in new[] { new Vector2(-1, 1), new Vector2(1, 1), new Vector2(-1, -1), new Vector2(1, -1) })
            {
                points.Add(Kit.Obj("StandPoint", go.transform, v.x, v.y).transform);
            }
            PlayerBehaviour pb = Kit.Add<PlayerBehaviour>(go, "level", 1, "xp", 25,
                "maxHealth", 100f, "speed", 50f, "rollSpeed", 100f, "attack", 10f, "defense", 1f, "anim", anim,
                "clipAttack", Kit.Clip("shot"), "clipHit", Kit.Clip("player hit"), "clipDie", Kit.Clip("player die"));
            pb.standPoint = points;
            Kit.Add<UpgradeController>(go, "generalChance", 20, "criticalChance", 1, "criticalDamege", 2, "dodgechance", 1,
                "shadowParticle", Kit.Obj("ShadowAura", go.transform).AddComponent<ParticleSystem>(),
                "dragonParticle", Kit.Obj("DragonAura", go.transform).AddComponent<ParticleSystem>());
            go.AddComponent<ManagerLevel>();
            go.AddComponent<AudioSource>();
            Kit.Add<FootStep>(go, "clipsStepHard", new[] { Kit.Clip("step hard") }, "clipsStepSoft", new[] { Kit.Clip("step soft") });
            // The weapon list holds the single Gun prefab; the three weapon kinds live in its
            // WeaponSO data, not as separate prefabs.
            Kit.Add<WeaponController>(go, "weapons", new List<GameObject> { StageGun() });
            return go;
        }

        /// <summary>The Gun prefab: Weapon with its muzzle, bullet (fragment and fire prefabs), the three WeaponSOs in WeaponSelector order,
        /// and the submachine gun's particle stream, which its controller emits on each shot.</summary>
        private static GameObject StageGun()
        {
            // Fragment and fire are built first because the bullet prefab refers to both.
            GameObject fragment = StageShot("Fragment", "fragment", false, "spd", 6f, "TimerBullet", 0.5f, "isFraction", true);
            // Fire is given no Bullet fields, so it gets no Bullet mover.
            GameObject fire = StageShot("Fire", "fire", false);
            GameObject bullet = StageShot("Bullet", "bullet", true, "spd", 10f, "TimerBullet", 1.5f, "bulletFragmentation", fragment, "fireBullet", fire);
            // Index 2 must stay the submachine gun, because the spray event below is added to
            // data[2].
            WeaponSO[] data =
            {
                StageWeapon("Revolver", WeaponType.Revolver, 0.35f, 1.5f, 1f, 4),
                StageWeapon("Shotgun", WeaponType.Shotgun, 0.8f, 2f, 1.5f, 3),
                StageWeapon("SubmachineGun", WeaponType.SubmachineGun, 0.1f, 2.5f, 0.5f, 30)
            };
            GameObject gun = Kit.Prefab("Gun");
            SpriteRenderer sprite = gun.AddComponent<SpriteRenderer>();
            sprite.sprite = Kit.Sprite("gun");
            Transform muzzle = Kit.Obj("Muzzle", gun.transform, 0.5f, 0).transform;
            // The spray collides with layer 7, the same mask that Spell passes as enemyLayer, and
            // with WallMask.
            ParticleSystem spray = Kit.Add<ParticleSystem>(Kit.Obj("Spray", gun.transform, 0.5f, 0), "collidesWith", 1 << 7 | WallMask, "collisionLength", 8f);
            spray.tag = "Bullet";
            // emitFrom names the Spray child, tying the submachine gun's animation event to the
            // value 1 of its transition parameter.
            data[2].anim.events.Add(new ControllerEvent { parameter = "transition", value = 1, emitFrom = spray.name });
            Kit.Add<Weapon>(gun, "muzzle", muzzle, "bullet", bullet, "sprite", sprite, "weaponData", data,
                "anim", Kit.Add<ManagerAnimation>(gun, "animator", gun.AddComponent<Animator>()));
            return gun;
        }

        private static WeaponSO StageWeapon(string name, WeaponType type, float timer, float reload, float damage, int shots)
        {
            // The sprite, animator controller and shot clip all come from the lowercased weapon
            // name; for example, Shotgun uses shotgun and shotgun shot.
            return Kit.Asset<WeaponSO>(name, "gunTimer", timer, "reloadTimer", reload, "damage", damage, "maxShoots", shots, "weaponType", type,
                "sprite", Kit.Sprite(name.ToLower()), "anim", Kit.Anim(name.ToLower()), "shootClip", Kit.Clip(name.ToLower() + " shot"));
        }

        /// <summary>A player shot prefab: tag Bullet, trigger body on the Bullet layer, BulletProperties, and a Bullet mover when fields are given.</summary>
        private static GameObject StageShot(string name, string sprite, bool real, params object[] bulletFields)
        {
            GameObject go = Kit.Prefab(name);
            go.tag = "Bullet";
            // Layer 12 is also the layer that Spell gives to magic projectiles.
            go.layer = 12;
            go.AddComponent<CircleCollider2D>().radius = 0.1f;
            go.GetComponent<CircleCollider2D>().isTrigger = true;
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<SpriteRenderer>().sprite = Kit.Sprite(sprite);
            go.AddComponent<BulletProperties>().isRealBullet = real;
            // Without fields no Bullet is added, as for Fire, while Fragment and Bullet get speed
            // and timer values.
            if (bulletFields.Length > 0) Kit.Add<Bullet>(go, bulletFields);
            return go;
        }
    }
}
