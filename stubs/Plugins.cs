// Stand-ins for the plug-ins that the game's scripts call. None of them reaches a service:
// - Kino.AnalogGlitch, a camera image effect: only its enabled switch is used; nothing is drawn.
// - The billing plug-in (UM_InAppPurchaseManager): every purchase answers unpaid, a failed result
//   for that product id. Only a test's own call may set answerPaid.
// - The game-services plug-in (UM_GameServiceManager): Connect connects at once, SubmitScore keeps
//   the best score of each board, ShowLeaderBoardUI prints a board and its score.
// - The ads plug-in (GoogleMobileAd): a loaded rewarded video is ready; showing it uses it up and
//   rewards at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
    }
}

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager
{
    public static UM_InAppPurchaseManager Client { get; } = new UM_InAppPurchaseManager();
    public static UM_InAppPurchaseManager instance => Client;

    public event Action<UM_PurchaseResult> OnPurchaseFinished;
    public bool answerPaid;

    public void Connect()
    {
    }

    public void Purchase(string productId)
    {
        OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = answerPaid, product = new UM_InAppProduct { id = productId } });
    }
}

public enum UM_ConnectionState
{
    UNDEFINED,
    CONNECTED,
    DISCONNECTED
}

public class UM_GameServiceManager
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;

    public Dictionary<string, long> scores = new Dictionary<string, long>();

    public UM_ConnectionState ConnectionSate { get; private set; }

    public bool IsConnected => ConnectionSate == UM_ConnectionState.CONNECTED;

    public void Connect()
    {
        if (!IsConnected)
        {
            ConnectionSate = UM_ConnectionState.CONNECTED;
            OnPlayerConnected?.Invoke();
        }
    }

    public void SubmitScore(string leaderboardId, long score, long context)
    {
        scores.TryGetValue(leaderboardId, out long best);
        scores[leaderboardId] = Math.Max(best, score);
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        scores.TryGetValue(leaderboardId, out long best);
        Debug.Log("leaderboard " + leaderboardId + ": " + best);
    }
}

public static class GoogleMobileAd
{
    public static event Action OnRewardedVideoRewarded;

    public static bool IsRewardedVideoReady { get; private set; }

    public static void LoadRewardedVideo()
    {
        IsRewardedVideoReady = true;
    }

    public static void ShowRewardedVideo()
    {
        if (IsRewardedVideoReady)
        {
            IsRewardedVideoReady = false;
            Debug.Log("rewarded video shown");
            OnRewardedVideoRewarded?.Invoke();
        }
    }
}
