/*
 * Spawns random enemy prefabs at its own position, aimed at Target, while fewer than maxEnemies
 * are alive. Each enemy gets this spawner as its parent and reports its death back through
 * EnemyKilled, which frees a slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class EnemySpawner : MonoBehaviour
{
    float timeSinceSpawn;
    public float timeToSpawn = 2.0f;
    List<BasicEnemyBehaviour> enemies = new List<BasicEnemyBehaviour>();

    public int maxEnemies = 4;

    public BasicEnemyBehaviour[] Enemy;
    public GameObject Target;

    // Use this for initialization
    void Start()
    {
        // One enemy appears at once, and starting the timer at 1 makes the next one due about one
        // second later with the default interval.
        Spawn();
        timeSinceSpawn = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceSpawn += Time.deltaTime;
        if (timeSinceSpawn > timeToSpawn && enemies.Count < maxEnemies)
        {
            // The timer restarts between 0 and half the interval, so with 2.0 the next spawn waits
            // 1 to 2 seconds.
            timeSinceSpawn = UnityEngine.Random.Range(0.0f, timeToSpawn) * 0.5f;
            Spawn();
        }
    }

    void Spawn()
    {
        if (Enemy.Length == 0)
        {
            return;
        }

        BasicEnemyBehaviour enemy = Instantiate(Enemy[UnityEngine.Random.Range(0, Enemy.Length)]);
        enemies.Add(enemy);

        enemy.SetParentSpawnPoint(this);
        enemy.transform.position = transform.position;
        enemy.Target = Target;
    }

    public void EnemyKilled(BasicEnemyBehaviour enemy)
    {
        enemies.Remove(enemy);
    }
}
