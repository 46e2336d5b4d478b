/*
 * Connects to the game service on Awake, opens the leaderboard UI, and submits scores under the
 * "HighScore" leaderboard id. instance points to the most recently awakened component. The
 * connection handlers registered in Awake are removed in OnDestroy.
 */
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour
{

    //This Class Instance
    public static LeaderBoardManager instance;

    //LeaderBoard ID
    string AndroidLeaderId = "HighScore";

    private void Awake()
    {
        instance = this;
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();


       

        // Checked right after Connect: if already connected the handler runs directly, otherwise
        // Connect is called again.
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            OnPlayerConnected();
            
        }
        else
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }

    }

    private void OnDestroy()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }

    void Start()
    {
    }

    public void ShowLeaderBoard()
    {
        
        // When not connected, a press only starts connecting and no UI opens, so the user must
        // press again.
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(AndroidLeaderId);
        }
        else
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }
        
    }

    public void AddScoreToLeaderBoard()
    {
        // Submits the stored best score, not the score of the current run.
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(AndroidLeaderId, Singleton<ScoreManager>.Instance.runtimeData.currentBestScore, 0L);
       
    }


    void OnPlayerConnected()
    {
        
    }

    void OnPlayerDisconnected()
    {
    }
}
