/*
 * Spawns and ticks all enemies. Spawn requests are EnemyType entries in a queue. Two producer
 * coroutines fill it: Born adds a steady random trickle and BornWave adds timed batches. WhileBorn
 * consumes it, spawning one enemy every 0.3 seconds from the pool at a random spawn point while
 * the game is running. ReStartBornEnemy clears enemies and queues, then restarts all three
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wave: the seconds to wait before it, the enemy type and how many enemies to queue.
/// </summary>
public class WaveData
{
    public float _time;
    public EnemyType _type;
    public int _num;
    public WaveData(float time, EnemyType type, int num)
    {
        _time = time;
        _type = type;
        _num = num;
    }
}

public class EnemyBornMgr : MonoBehaviour
{
    public Transform[] bornPoss;

    private int enemyLevel = 1;
    private int enemyBigLevel = 2;
    private const float bornInterval = 0.3f;

    private List<Enemy> allAliveEnemys = new List<Enemy>();
    private Queue<EnemyType> readyBornEnemys = new Queue<EnemyType>();
    private Queue<WaveData> waveDatas = new Queue<WaveData>();

    private WaitForSeconds waitBornInterval = new WaitForSeconds(bornInterval);
    private void Update()
    {
        for (int i = 0; i < allAliveEnemys.Count; i++)
        {
            allAliveEnemys[i].OnUpdate();
        }
    }

    public void ReStartBornEnemy()
    {
        readyBornEnemys.Clear();
        RecycleAllEnemys();

        waveDatas.Clear();
        // The int overloads exclude the upper bound. The first wave waits 20–39 seconds with 2–5
        // enemies, the second 20–39 seconds with 3–9 enemies.
        waveDatas.Enqueue(new WaveData(UnityEngine.Random.Range(20, 40), EnemyType.normal, UnityEngine.Random.Range(2, 6)));
        waveDatas.Enqueue(new WaveData(UnityEngine.Random.Range(20, 40), EnemyType.normal, UnityEngine.Random.Range(3, 10)));


        // Stopping first keeps repeated restarts from running duplicate producers.
        StopAllCoroutines();
        StartCoroutine(WhileBorn());
        StartCoroutine(Born());
        StartCoroutine(BornWave());
    }

    public void RecycleAllEnemys()
    {
        // Walks backward because RecycleEnemy removes each entry from this list.
        for (int i = allAliveEnemys.Count - 1; i >= 0; i--)
        {
            RecycleEnemy(allAliveEnemys[i]);
        }
    }


    public void RecycleEnemy(Enemy enemy)
    {
        enemy.RecycleArrows();
        Pool.Instance.Recycle(enemy);
        allAliveEnemys.Remove(enemy);
    }

    IEnumerator BornWave()
    {
        while (true)
        {
            if (waveDatas.Count > 0)
            {
                WaveData wave = waveDatas.Dequeue();
                // Each wave's delay starts after the previous wave plus a one second pause, so the
                // second wave arrives 41–79 seconds in. Once the queue is empty, the loop just
                // polls every second.
                yield return new WaitForSeconds(wave._time);
                for (int i = 0; i < wave._num; i++)
                {
                    readyBornEnemys.Enqueue(wave._type);
                }
            }

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator Born()
    {
        while (true)
        {
            readyBornEnemys.Enqueue(EnemyType.normal);

            // Waits a whole number of seconds from 0 to 9 between enemies.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, 10));
        }
    }

    IEnumerator WhileBorn()
    {
        // Ends for good at game over; only ReStartBornEnemy starts it again.
        while (!Mgr.instance.isGameOver)
        {
            if (readyBornEnemys.Count > 0)
            {
                EnemyType type = readyBornEnemys.Dequeue();
                InstantiateEnemy(type);
            }

            yield return waitBornInterval;
        }
    }

    void InstantiateEnemy(EnemyType type)
    {
        if (Mgr.instance.isGameOver)
        {
            return;
        }

        Enemy enemy;
        // The int overload excludes Length, so any index is valid; bornPoss must not be empty.
        Transform bornPos = bornPoss[UnityEngine.Random.Range(0, bornPoss.Length)];
        if (type == EnemyType.normal)
        {
            enemy = Pool.Instance.GetGo<Enemy>("Enemy", bornPos.position, Quaternion.identity);
            enemy.Init(enemyLevel);
        }
        else if (type == EnemyType.big)
        {
            enemy = Pool.Instance.GetGo<Enemy>("EnemyBig", bornPos.position, Quaternion.identity);
            enemy.Init(enemyBigLevel);
        }
        else
        {
            enemy = Pool.Instance.GetGo<Enemy>("Enemy", bornPos.position, Quaternion.identity);
            enemy.Init(enemyLevel);
        }
        allAliveEnemys.Add(enemy);
    }
}
