using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of the coin prefabs' copies under runtimeEnvironment; CoinActive sends an inactive one
/// in from x=15 at a random height.
/// </summary>
public class CoinGenereter : Singleton<CoinGenereter>
{
    public GameObject[] coins;
    List<GameObject> coinsList = new List<GameObject>();

    public void AddCoinsList()
    {
        foreach (GameObject coin in coins)
        {
            GameObject clone = Instantiate(coin, new Vector2(15, 0), Quaternion.identity);
            clone.transform.SetParent(Singleton<GameManager>.Instance.runtimeEnvironment.transform);
            clone.SetActive(false);
            coinsList.Add(clone);
        }
    }

    public void CoinActive()
    {
        List<GameObject> inactive = coinsList.FindAll(coin => !coin.activeInHierarchy);
        if (inactive.Count > 0)
        {
            GameObject coin = inactive[Random.Range(0, inactive.Count)];
            coin.SetActive(true);
            coin.transform.position = new Vector2(15, Random.Range(-3f, 3f));
        }
    }

    public void CoinsDestroy()
    {
        foreach (GameObject coin in coinsList)
        {
            Destroy(coin);
        }
        coinsList.Clear();
    }
}
