using UnityEngine;

/// <summary>
/// Keeps the run's score and coins in runtimeData and the best score, coins and power in
/// PlayerPrefs. A game over saves them and submits the best score to the leaderboard.
/// </summary>
public class ScoreManager : Singleton<ScoreManager>
{
    public RuntimeData runtimeData;

    void OnEnable()
    {
        GameManager.OnGameOver += gameOver;
    }

    void OnDisable()
    {
        GameManager.OnGameOver -= gameOver;
    }

    void gameOver()
    {
        SaveData();
        LeaderBoardManager.instance.AddScoreToLeaderBoard();
    }

    public void resetScore()
    {
        runtimeData.currentScore = 0;
    }

    public void AddScore()
    {
        runtimeData.currentScore++;
        if (runtimeData.currentScore > runtimeData.currentBestScore)
        {
            runtimeData.currentBestScore = runtimeData.currentScore;
        }
        Singleton<UIDisplayScoreManager>.Instance.displayInPlayScore_Coin();
    }

    public void AddCoin()
    {
        runtimeData.currentCoin++;
        Singleton<UIDisplayScoreManager>.Instance.displayInPlayScore_Coin();
    }

    public void LoadData()
    {
        runtimeData.currentBestScore = PlayerPrefs.GetInt("BestScore");
        runtimeData.currentCoin = PlayerPrefs.GetInt("Coin");
        runtimeData.currentPower = PlayerPrefs.GetInt("Power");
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("BestScore", runtimeData.currentBestScore);
        PlayerPrefs.SetInt("Coin", runtimeData.currentCoin);
        PlayerPrefs.SetInt("Power", runtimeData.currentPower);
        PlayerPrefs.Save();
    }
}
