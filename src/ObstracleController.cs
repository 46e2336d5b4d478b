/*
 * Pooled obstacle spawner. AddObstracles clones each prefab twice into an inactive pool under
 * runtimeEnvironment. ob_Genrate starts two coroutines: moving raises the move event every frame
 * for its subscribers, and Ob_Genrate activates one pooled obstacle per cycle at x = 15. Both loop
 * only while the game state is inPlay. stopObstracle or game over halts them, and game over also
 * resets the speed-up counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstracleController : Singleton<ObstracleController>
{
    public delegate void ObjectMoving();
    public static event ObjectMoving move;

    public GameObject[] Obstracles;

    public List<GameObject> obstraclesList;
    GameObject Obstracle;

    /// <summary>
    /// Seconds per spawn cycle: half is waited before choosing an obstacle and half after.
    /// </summary>
    public float obs_genrateTime = 8;
    /// <summary>
    /// Rewritten by IncreasSpeed as AnimationRate × 5.3.
    /// </summary>
    public float obs_MoveSpeed = 5.3f;

    public Sprite TNT1, TNT2, Pillar;
    public Sprite playerImg,PlayerSadImg;

    int obsGenrateCount;

    GameObject previuseObs;

    /// <summary>
    /// One-off delay set on gameFreeze, consumed and zeroed by the next Ob_Genrate.
    /// </summary>
    public float waitTimeAfterFreeze;

    /// <summary>
    /// Checked before the count increments, so speed-ups fire on cycles 6, 10, 14 and so on.
    /// </summary>
    int nextIncreas = 4; // fo next increas

    private void OnEnable()
    {
        GameManager.OnGameOver += GameOver;
    }
    private void OnDisable()
    {
        GameManager.OnGameOver -= GameOver;
    }
    // Start is called before the first frame update
    void Start()
    {
    }
    public void AddObstracles()
    {
        Singleton<CoinGenereter>.Instance.AddCoinsList();
        // j cycles through the prefab indexes. With 3 prefabs, i = 0..5 gives j = 0,1,2,0,1,2,
        // because setting j to -1 and then j++ wraps it to 0.
        for (int i = 0, j = 0; i < Obstracles.Length * 2; i++)
        {
            Obstracle = Instantiate(Obstracles[j], new Vector2(15, 0), Quaternion.identity);
            Obstracle.transform.SetParent(Singleton<GameManager>.Instance.runtimeEnvironment.transform);
            Obstracle.SetActive(false);
            obstraclesList.Add(Obstracle);
            if (j == Obstracles.Length - 1)
            {
                j = -1;
            }
            j++;
        }
    }

    public void ob_Genrate()
    {
        // Started by name so stopObstracle can stop both by name.
        StartCoroutine("moving");
        StartCoroutine("Ob_Genrate");
    }

    public void stopObstracle()
    {
        StopCoroutine("moving");
        StopCoroutine("Ob_Genrate");
    }

    IEnumerator moving()
    {
        while (Singleton<GameManager>.Instance.gameState == GameState.inPlay)
        {
            if (move != null)
            {
                move();
            }

            yield return null;
        }
        StopCoroutine("moving");
    }

    IEnumerator Ob_Genrate()
    {
        yield return new WaitForSeconds(waitTimeAfterFreeze);
        waitTimeAfterFreeze = 0;
        // Needs a non-empty pool. On the first cycle, obstacles named like entry 0 are passed
        // over.
        previuseObs = obstraclesList[0];
        while (Singleton<GameManager>.Instance.gameState == GameState.inPlay)
        {
            // About half the spawn cycles also activate a coin: coinChance>25 holds for 24 of the
            // 50 values.
            int coinChance = Random.Range(0, 50);

            if(coinChance>25)
            {
                Singleton<CoinGenereter>.Instance.CoinActive();
            }
            
            // With an interval of 8, this waits 4 seconds here and 4 after spawning, so 8 per
            // cycle.
            yield return new WaitForSeconds(obs_genrateTime - obs_genrateTime/2);
            if (obsGenrateCount > nextIncreas)
            {
                nextIncreas += 4;
                Singleton<GameManager>.Instance.IncreasSpeed();
            }

            obsGenrateCount++;
            // Starts at a random index and wraps around once to find an inactive obstacle whose name
            // differs from the last one. If every entry is active or shares that name, none is sent
            // this cycle.
            for (int j = Random.Range(0,obstraclesList.Count), n = 0; n < obstraclesList.Count; j++, n++)
            {
                if (!obstraclesList[j].activeInHierarchy && previuseObs.name != obstraclesList[j].name)
                {
                    obstraclesList[j].SetActive(true);
                    setPos(obstraclesList[j].transform);
                    previuseObs = obstraclesList[j];
                    break;
                }
                else
                {
                    if (j == obstraclesList.Count - 1)
                    {
                        j = -1;
                    }
                }
            }
            yield return new WaitForSeconds(obs_genrateTime - obs_genrateTime / 2);
        }
        StopCoroutine("Ob_Genrate");
    }

    /// <summary>
    /// Restores the speed-up cadence for the next run. obs_genrateTime is not reset here.
    /// </summary>
    void GameOver()
    {
        stopObstracle();
        obsGenrateCount = 0;
        nextIncreas = 4;
    }

    /// <summary>
    /// After this the pool is empty, so AddObstracles must run before Ob_Genrate again.
    /// </summary>
    public void ObastracleDestroy()
    {
        foreach (GameObject Obs in obstraclesList)
        {
            Destroy(Obs);
        }
        obstraclesList.Clear();
    }

    /// <summary>
    /// Picks the height from the clone name, which is the prefab name plus "(Clone)". Unmatched
    /// names keep their current position.
    /// </summary>
    void setPos(Transform Obs)
    {
        if (Obs.name == "Pillar(Clone)")
        {
            Obs.position = new Vector2(15, Mathf.Clamp(Random.Range(-1.73f, -0.44f), -1.73f, -0.44f));
        }
        else if(Obs.name == "PillarUp(Clone)")
        {
            Obs.position = new Vector2(15, 3.38f);
        }
        else if(Obs.name == "Thunder1(Clone)")
        {
            Obs.position = new Vector2(15, Mathf.Clamp(Random.Range(0.1f, 1.3f), 0.1f, 1.3f));
        }
        else if(Obs.name == "Thunder2(Clone)")
        {
            // Values drawn between 3.5 and 3.6 clamp to 3.5.
            Obs.position = new Vector2(15, Mathf.Clamp(Random.Range(1f, 3.6f), 1, 3.5f));
        }
        else if(Obs.name == "Box2(Clone)")
        {
            Obs.position = new Vector2(15, Mathf.Clamp(Random.Range(-4f, -2.92f), -4,-2.92f));
        }
        else if (Obs.name == "Box3(Clone)" || Obs.name == "Box4(Clone)")
        {
            Obs.position = new Vector2(15, Mathf.Clamp(Random.Range(-3.88f, -2.85f), -3.88f, -2.85f));
        }
        else if (Obs.name == "Box5(Clone)")
        {
            Obs.position = new Vector2(15, Mathf.Clamp(Random.Range(-3.7f, -2.97f), -3.7f, -2.97f));
        }
    }
}
