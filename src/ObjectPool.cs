/*
 * A capped pool of enemy projectiles, reached through a static Instance that the last object to
 * wake sets. GetPooledObject resets and reuses the first inactive projectile. It creates a new one
 * while fewer than 120 exist and otherwise returns null, which callers must handle.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool Instance;

    private List<GameObject> projectiles = new List<GameObject>();

    [SerializeField]
    private GameObject projectilePrefab;

    private int maxProjectiles = 120;

    private void Awake()
    {
        Instance = this;
    }
    public GameObject GetPooledObject()
    {
        foreach (var projectile in projectiles)
        {
            if (!projectile.activeInHierarchy)
            {
                projectile.GetComponent<EnemyBullet>().ResetProjectile();
                return projectile;
            }
        }

        if (projectiles.Count < maxProjectiles)
        {
            var newProjectile = Instantiate(projectilePrefab);
            projectiles.Add(newProjectile);
            return newProjectile;
        }

        return null;
    }

    public void ReturnToPool(GameObject projectile)
    {
        // Returning only deactivates the projectile; it stays in the list to be reused.
        projectile.SetActive(false);
    }
}
