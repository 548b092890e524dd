/*
 * Spawns the level's enemies at random spawn points over time. Awake reads the phase number from
 * PlayerPrefs, and Update turns it into an enemy count and a delay range every frame. The Spawn
 * coroutine, started in Start, waits 3 seconds so that Update has applied those values. It then
 * creates one random prefab from the phase's array per step.
 */
using UnityEngine;
using System.Collections;

public class spanwPointTime : MonoBehaviour
{
    public Transform[] spawnPoints;
    public GameObject[] enemyPrefabs;
    public GameObject[] enemyPrefabs2;
    public GameObject[] enemyPrefabs3;
    public int amountEnemies = 20;
    public float yieldTimeMin;
    public float yieldTimeMax;
    public Transform Mira;

    public int numerodafase;

    public GameObject enemy2;

    // Use this for initialization
    public void Start()
    {
        StartCoroutine(Spawn());
    }

    public void Awake()
    {
        numerodafase = PlayerPrefs.GetInt("NumeroDaFase");
    }

    public void Update()
    {
        // This is written before the phase table below, so the value saved each frame is the one
        // set the frame before. The first frame saves the inspector value.
        PlayerPrefs.SetInt("QuantEnemies", amountEnemies);

        if (numerodafase == 1)
        {
            amountEnemies = 3;
            yieldTimeMin = 3;
            yieldTimeMax = 3;

        }

        if (numerodafase == 2)
        {
            amountEnemies = 10;
            yieldTimeMin = 3;
            yieldTimeMax = 3;

        }

         if (numerodafase == 3)
        {
            amountEnemies = 15;
            yieldTimeMin = 3;
            yieldTimeMax = 3;

        }

         if (numerodafase == 4)
        {
            amountEnemies = 20;
            yieldTimeMin = 3;
            yieldTimeMax = 3;

        }

        if (numerodafase == 5)
        {
            amountEnemies = 30;
            yieldTimeMin = 3;
            yieldTimeMax = 3;

        }

        if (numerodafase == 6)
        {
            amountEnemies = 40;
            yieldTimeMin = 3;
            yieldTimeMax = 3;

        }

        // Phase 7 picks delays between 2 and 3 seconds, and the other phases wait exactly 3.
        // Phases outside 1 to 7 keep the inspector values.
        if (numerodafase == 7)
        {
            amountEnemies = 50;
            yieldTimeMin = 2;
            yieldTimeMax = 3;

        }

    }

    public IEnumerator Spawn()
    {

        yield return new WaitForSeconds(3);

        // Phases up to 2, including 0 when the key is unset, use enemyPrefabs. Phases 3 to 5 use
        // enemyPrefabs2, and 6 and 7 use enemyPrefabs3. Phase 8 and above spawn nothing.
        if (numerodafase <= 2) // dai
        {

            for (int i = 0; i < amountEnemies; i++)
            {
                // The integer Random.Range excludes its upper bound, so any array index can be
                // picked. Each enemy is created with Mira's rotation.
                GameObject curEnemy = enemyPrefabs[Random.Range(0, enemyPrefabs.Length)];
                Transform curSpawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
                Instantiate(curEnemy, curSpawnPoint.position, Mira.rotation);
                yield return new WaitForSeconds(Random.Range(yieldTimeMin, yieldTimeMax));
            }
        }

        if (numerodafase > 2 && numerodafase < 6) // dai
        {

            for (int i = 0; i < amountEnemies; i++)
            {
                GameObject curEnemy = enemyPrefabs2[Random.Range(0, enemyPrefabs2.Length)];
                Transform curSpawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
                Instantiate(curEnemy, curSpawnPoint.position, Mira.rotation);
                yield return new WaitForSeconds(Random.Range(yieldTimeMin, yieldTimeMax));
            }

        }

         if (numerodafase > 5 && numerodafase < 8) // dai
        {

            for (int i = 0; i < amountEnemies; i++)
            {
                GameObject curEnemy = enemyPrefabs3[Random.Range(0, enemyPrefabs3.Length)];
                Transform curSpawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
                Instantiate(curEnemy, curSpawnPoint.position, Mira.rotation);
                yield return new WaitForSeconds(Random.Range(yieldTimeMin, yieldTimeMax));
            }

        }

    }
}
