using UnityEngine;

/// <summary>
/// Loads and shows the rewarded video. When a shown video rewards, the run goes on: gameFreeze
/// delays the next obstacle, and waitForPlay resumes play.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    [HideInInspector]
    public bool canShowAd;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GoogleMobileAd.OnRewardedVideoRewarded += OnVideoRewarded;
    }

    void OnDisable()
    {
        GoogleMobileAd.OnRewardedVideoRewarded -= OnVideoRewarded;
    }

    void Start()
    {
        LoadVideoAd();
    }

    public void LoadVideoAd()
    {
        GoogleMobileAd.LoadRewardedVideo();
    }

    public void ShowVideoAd()
    {
        canShowAd = false;
        GoogleMobileAd.ShowRewardedVideo();
    }

    void OnVideoRewarded()
    {
        GameManager.Instance.gameState = GameState.gameFreeze;
        GameManager.Instance.gameState = GameState.waitForPlay;
    }
}
