/*
 * Spawns enemies around the player on an interval that shrinks over time, while the game is not
 * paused. Start finds the player, the level generator and the timer, and swaps the first two enemy
 * prefabs for the current gamestyle. Each Update passes the timer's elapsed time to SpawnEnemies,
 * which honours a spawn cap tracked by enemiesAlive. OnEnemyKilled lowers that count.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveSpawner : MonoBehaviour
{
    [System.Serializable]
    public class EnemyGroup
    {
        public GameObject enemyPrefab;
    }
    public List<EnemyGroup> enemyGroups;
    public List<EnemyGroup> skinsEnemyGroups;
    public int enemiesAlive = 0;
    public float initialSpawnInterval;
    public List<Transform> spawnPoints;
    private float spawnInterval;
    private Transform player;
    private LevelGenerator levelGenerator;
    private Timer timer;

    private void Start()
    {
        player = GameObject.Find("Player").transform;
        levelGenerator = FindObjectOfType<LevelGenerator>();
        timer = FindObjectOfType<Timer>();

        // Tundra needs at least four entries in skinsEnemyGroups and forest at least two, and
        // enemyGroups needs at least two in both cases. Any other gamestyle keeps the prefabs set
        // in the inspector.
        switch (PlayerState.gamestyle)
        {
            case "tundra":
                enemyGroups[0].enemyPrefab = skinsEnemyGroups[2].enemyPrefab;
                enemyGroups[1].enemyPrefab = skinsEnemyGroups[3].enemyPrefab;
                break;
            case "forest":
                enemyGroups[0].enemyPrefab = skinsEnemyGroups[0].enemyPrefab;
                enemyGroups[1].enemyPrefab = skinsEnemyGroups[1].enemyPrefab;
                break;
        }

        spawnInterval = initialSpawnInterval;

    }

    private void Update()
    {
        if (PlayerState.isPaused)
        {
            return;
        }
        float currentTime = timer.GetCurrentTime();
        SpawnEnemies(currentTime);
    }

    private void SpawnEnemies(float currentTime)
    {
        // At the cap the countdown does not advance, so it resumes from where it stopped once an
        // enemy is removed from the count.
        if (enemiesAlive >= PlayerState.enemySpawnCap)
        {
            return;
        }

        spawnInterval -= Time.deltaTime;
        if (spawnInterval > 0)
        {
            return;
        }

        int groupIndex = Random.Range(0, enemyGroups.Count);
        EnemyGroup enemyGroup = enemyGroups[groupIndex];
        Vector3Int spawnPointV3;
        do
        {
            // The chosen spawn point's position is added to the player's as an offset and floored
            // to whole units, and its x and y are clamped to at most 49. Candidates are redrawn
            // until IsInsideIsland reports false.
            Vector3 spawnPoint = player.position + spawnPoints[Random.Range(0, spawnPoints.Count)].position;

            spawnPointV3 = new Vector3Int(
            Mathf.FloorToInt(spawnPoint.x),
            Mathf.FloorToInt(spawnPoint.y),
            Mathf.FloorToInt(spawnPoint.z));

            CheckXYPosition(ref spawnPointV3);
        }
        while (levelGenerator.IsInsideIsland(spawnPointV3));

        Instantiate(enemyGroup.enemyPrefab, spawnPointV3, Quaternion.identity);
        enemiesAlive++;

        // Reduce Spawntimer
        spawnInterval = initialSpawnInterval - currentTime * 0.05f;
        // The interval shrinks by 0.05 s for each elapsed second and never goes below 0.1 s. With
        // an initial 2 s it is 1 s at 20 s and 0.1 s from 38 s on.
        spawnInterval = Mathf.Max(spawnInterval, 0.1f);
    }

    private void CheckXYPosition(ref Vector3Int v3int)
    {
        if (v3int.x >= 50)
        {
            v3int.x = 49;
        }
        if (v3int.y >= 50)
        {
            v3int.y = 49;
        }
    }

    public void OnEnemyKilled()
    {
        enemiesAlive--;
    }
}
