using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The boss arena: the Iron Maiden with its HUD, the bullet pool for its rings, ground and walls.</summary>
        private static void BossWorld()
        {
            Vector3 p = player.transform.position;
            WorldPrefabs(out GameObject shatter, out GameObject xp);
            GameObject enemyBullet = EnemyPool();
            BossSO ironMaiden = Kit.Asset<BossSO>("Iron Maiden", "bossName", "Iron Maiden", "health", 300f, "attack", 8f, "defense", 3f,
                "speed", 1f, "bounty", 100f, "anim", Kit.Anim("iron maiden"), "bossType", BossType.IronMaiden);
            GameObject hud = Kit.Ui("BossHUD");
            GameObject boss = Enemy<EnemyBossBehaviour>("Boss", shatter, xp, "bossSO", ironMaiden, "myHUD", hud,
                "bossNameText", Kit.Text("BossName", hud.transform), "lifeText", Kit.Text("BossLife", hud.transform),
                "healthBar", Kit.Image("BossHealth", hud.transform), "levelText", Kit.Text("BossLevel", hud.transform),
                "bounty", 100f, "dashSpeed", 6f, "projectileSpeed", 3f, "projectilePrefab", enemyBullet);
            Kit.Set(boss.GetComponent<EnemyBossBehaviour>(), "rb", boss.GetComponent<Rigidbody2D>());
            Object.Instantiate(boss, p + new Vector3(0, 4), Quaternion.identity);
            Ground("GroundHard", p.x, p.y, 24);
            Walls(p, 12, 8);
        }
    }
}
