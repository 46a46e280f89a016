/*
 * Spawns enemies from a list of spawn points while the player stands inside this object's trigger
 * and the game is not paused. After an initial delay, an empty tracked list starts a wave once
 * nextWaveDelay seconds pass; while tracked enemies remain, extras may trickle in every 10
 * seconds. A special enemy is rolled every 50 seconds, and a cage may be placed at start. Pruning
 * dead entries each frame is what lets the next wave begin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] List<GameObject> enemies = new List<GameObject>();
    /// <summary>
    /// Only wave and trickle enemies are tracked here; special enemies are not added, so they never
    /// hold back a wave.
    /// </summary>
    [SerializeField] List<GameObject> currentEnemies = new List<GameObject>();
    [SerializeField] List<Transform> spawners = new List<Transform>();
    private float nextWaveDelay = 15f;
    /// <summary>
    /// Starting the timer at the full delay makes the first wave spawn as soon as the start delay
    /// ends and the player is in range.
    /// </summary>
    private float nextWaveDelayTimer = 15f;
    [SerializeField] bool shouldSpawnCage = true;
    [SerializeField] bool canSpawnCage = true;

    [Header("Cage Settings")]
    [SerializeField] private GameObject cagePrefab;
    private bool cageSpawned = false;

    [Header("Timers")]
    private float specialEnemySpawnInterval = 50f;

    private float initialSpawnDelay = 4f;
    private float spawnDelayTimer = 40f;
    private float additionalSpawnTimer = 0f;
    private float specialEnemySpawnTimer = 0f;
    private bool initialSpawnDone = false;
    private bool playerInRange = false;

    [Header("Enemy Spawn Control")]
    [Range(0, 100)]
    [SerializeField] private int enemyType1SpawnChance = 70;

    private void Start()
    {
        if (canSpawnCage)
        {
            if (shouldSpawnCage && !cageSpawned)
            {
                SpawnCage();
            }
        }
        StartCoroutine(HandleInitialSpawnDelay());
    }

    private void Update()
    {
        if (!GameManager.Instance.IsPause && playerInRange && initialSpawnDone)
        {
            spawnDelayTimer += Time.deltaTime;
            if (currentEnemies.Count == 0)
            {
                nextWaveDelayTimer += Time.deltaTime;

                if (nextWaveDelayTimer >= nextWaveDelay)
                {
                    nextWaveDelayTimer = 0f;
                    // The coroutine adds its first enemy before its first yield, so the list is
                    // non-empty next frame and no second wave starts, unless the count is 0.
                    StartCoroutine(SpawnEnemiesWithDelay());
                }
            }
            else
            {
                nextWaveDelayTimer = 0f;
                HandleAdditionalEnemySpawning();
            }
            HandleSpecialEnemySpawning();
            RemoveDeadEnemies();
        }
    }

    private void SpawnCage()
    {
        if (spawners.Count > 0)
        {
            int randomValue = Random.Range(0, 10);
            if (randomValue < 5)
            {
                int randomSpawnerIndex = Random.Range(0, spawners.Count);
                Instantiate(cagePrefab, spawners[randomSpawnerIndex].position, Quaternion.identity);
                cageSpawned = true;
            }
        }
    }

    private IEnumerator HandleInitialSpawnDelay()
    {
        yield return new WaitForSeconds(initialSpawnDelay);
        initialSpawnDone = true;
    }

    private IEnumerator SpawnEnemiesWithDelay()
    {
        // Uses the first N spawners in list order; with 6 spawners a multiplier of 40 gives
        // ceil(2.4) = 3, and the multiplier must stay at or below 100 for N to fit the list.
        int numberOfSpawners = Mathf.CeilToInt(spawners.Count * (GameManager.Instance.TimeBasedDifficultyMultiplier() / 100f));

        for (int i = 0; i < numberOfSpawners; i++)
        {
            GameObject newEnemy = Instantiate(GetRandomEnemyByPercentage(), spawners[i].position, Quaternion.identity);
            currentEnemies.Add(newEnemy);

            yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
        }
    }

    private void HandleAdditionalEnemySpawning()
    {
        float additionalSpawnTimerThreshold = 10f;
        additionalSpawnTimer += Time.deltaTime;

        if (additionalSpawnTimer >= additionalSpawnTimerThreshold)
        {
            additionalSpawnTimer = 0f;
            // With 5 alive, up to 2 extra enemies can spawn.
            int maxAdditionalEnemies = currentEnemies.Count / 2;

            // Values 31 to 99 pass, about a 69% chance; with 5 alive the count is 1 or 2, since
            // the int upper bound is exclusive.
            if (maxAdditionalEnemies > 0 && Random.Range(0, 100) > 30)
            {
                int randomCount = Random.Range(1, maxAdditionalEnemies + 1);
                StartCoroutine(SpawnAdditionalEnemies(randomCount));
            }
        }
    }

    private IEnumerator SpawnAdditionalEnemies(int enemiesToSpawn) 
    {
        for (int i = 0; i < enemiesToSpawn; i++)
        {
            GameObject enemyPrefab = GetRandomEnemyByPercentage(); 
            int randomSpawnerIndex = Random.Range(0, spawners.Count);

            GameObject newEnemy = Instantiate(enemyPrefab, spawners[randomSpawnerIndex].position, Quaternion.identity);
            currentEnemies.Add(newEnemy);

            yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
        }
    }

    private GameObject GetRandomEnemyByPercentage()
    {
        // With the default 70, values 0 to 69 pick enemies[0] and the rest enemies[2]; enemies[1]
        // is kept for the special spawn, so the list needs three prefabs.
        if (Random.Range(0, 100) < enemyType1SpawnChance)
        { 
            return enemies[0];
        }
        else 
        { 
            return enemies[2];
        }
    }

    private void HandleSpecialEnemySpawning()
    {
        specialEnemySpawnTimer += Time.deltaTime;

        if (specialEnemySpawnTimer >= specialEnemySpawnInterval)
        {
            SpawnSpecialEnemy();
            specialEnemySpawnTimer = 0f;
        }
    }

    private void SpawnSpecialEnemy()
    {
        // Each spawner in order gets a 30% roll and the first success spawns one enemy and stops,
        // so at most one appears and early spawners are favored.
        for (int i = 0; i < spawners.Count; i++)
        {
            if (Random.Range(0, 10) < 3)
            {
                Instantiate(enemies[1], spawners[i].position, Quaternion.identity);
                break;
            }
        }
    }

    private void RemoveDeadEnemies()
    {
        // Walking backward keeps RemoveAt from skipping entries; destroyed objects compare equal
        // to null, and live ones need an EnemyBehaviour.
        for (int i = currentEnemies.Count - 1; i >= 0; i--)
        {
            if (currentEnemies[i] == null ||
                currentEnemies[i].GetComponent<EnemyBehaviour>().GetCurrentHealth() <= 0f)
            {
                currentEnemies.RemoveAt(i);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            playerInRange = true;

            if (!initialSpawnDone)
            {
                spawnDelayTimer = initialSpawnDelay;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            playerInRange = false;
        }
    }
}
