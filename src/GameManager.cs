/*
 * The game's central state machine: assigning gameState runs that state's side effects across the
 * score, UI, obstacle, player and effect singletons. A run begins with taptoPlay, which clones the
 * player prefab and starts TapStart. The first mouse press sets inPlay and starts obstacle
 * spawning. A fatal hit sets inGameOverHold, which after 1.5 seconds either shows the continue
 * popup or sets gameOver. Setting gameOver raises a static event that this class and other
 * listeners handle. Character is shared by several states, so taptoPlay must run before inPlay or
 * waitForPlay read it.
 */
using Games.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    public delegate void GameOver();
    /// <summary>
    /// Raised only when gameState becomes gameOver. Listeners subscribe in OnEnable and unsubscribe
    /// in OnDisable.
    /// </summary>
    public static event GameOver OnGameOver;

    /// <summary>
    /// Step used by IncreasSpeed: added to AnimationRate, and subtracted three or two times from
    /// the spawn interval. At 0.1 a step adds 0.1 to the rate and cuts the interval by 0.3 or 0.2.
    /// </summary>
    public float speedframeRate = 0.1f;

    public GameObject player; //As prefab
    public GameObject ghostPlayer;
    [HideInInspector]public GameObject Character;//Cloned prefab
    public GameObject TapToStartImg;
    public ScreenGameplay screenGameplay;
    public GameObject runtimeEnvironment;
    public GameObject ThunderEffect;
    public ScreenMainMenu mainMenuScreen;
    public int GameOverCount;
    public GameObject AdMamanagerObj;
    /// <summary>
    /// Counts entries into inGameOverHold. It is reset to 0 only when the rewarded-video popup is
    /// shown.
    /// </summary>
    int gameOverCount;

    /// <summary>
    /// Stored before the switch runs, so anything called from a case already reads the new state.
    /// </summary>
    private GameState _currState;
    public GameState gameState
    {
        set
        {
            _currState = value;

            // Effects run on every assignment, even when the value equals the current state.
            // Assigning taptoPlay twice would clone a second Character.
            switch (value)
            {
                case GameState.gameStart:
                    HomeScreen();
                    Singleton<VisualEffects>.Instance.whiteLayer.color = new Color32(0,0,0,0);
                    break;
                case GameState.inPlay:
                    Singleton<VisualEffects>.Instance.Active();
                    // Gravity is restored from PlayerController on each entry to inPlay, since
                    // earlier stops left the body kinematic.
                    Character.GetComponent<Rigidbody2D>().gravityScale = Singleton<PlayerController>.Instance.gravityScale;
                    break;
                case GameState.taptoPlay:

                    Singleton<ScoreManager>.Instance.resetScore();
                    // The pause button stays dimmed and disabled until the starting tap in
                    // TapStart re-enables it.
                    Singleton<UIDisplayScoreManager>.Instance.PauseBtn.color = new Color(1,1,1,0.5f);
                    Singleton<UIDisplayScoreManager>.Instance.PauseBtn.gameObject.GetComponent<Button>().enabled = false;

                    Singleton<UIDisplayScoreManager>.Instance.displayInPlayScore_Coin();
                    // This clone is the Character that DestroyAllObject later destroys.
                    Character = MonoBehaviour.Instantiate(player, Vector2.zero, Quaternion.identity);
                    Character.transform.SetParent(runtimeEnvironment.transform);
                    // A new thunder effect is created per run and handed to PlayerController,
                    // which shows it on a Thunder hit.
                    Singleton<PlayerController>.Instance.thunderEffect = MonoBehaviour.Instantiate(ThunderEffect, Vector2.zero, ThunderEffect.transform.rotation);
                    Singleton<PlayerController>.Instance.thunderEffect.transform.SetParent(runtimeEnvironment.transform);
                    ActiveTapToStartCorutine();

                    break;


                case GameState.inPause:

                    Singleton<PlayerController>.Instance.stopCharacterMovement();
                    Singleton<SoundManager>.Instance.CheackSoundAndButtonDisplay();


                    break;
                case GameState.waitForPlay:

                    // WaitForPlaying sets inPlay after 1.5 seconds.
                    Invoke("WaitForPlaying", 1.5f);

                    break;

                case GameState.inPowerUp:

                    break;

                case GameState.gameFreeze:

                    // The next Ob_Genrate waits out this delay once, then clears it. For example,
                    // an interval of 8 gives a 4-second pause.
                    Singleton<ObstracleController>.Instance.waitTimeAfterFreeze = Singleton<ObstracleController>.Instance.obs_genrateTime/2;
                    Singleton<PlayerController>.Instance.stopCharacterMovement();

                    break;

                case GameState.inGameOverHold:
                    // Stops only this component's coroutines, such as TapStart or a pending popup.
                    StopAllCoroutines();
                    Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color = new Color(Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color.r, Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color.g, Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color.b, 0.5f);
                    Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.gameObject.GetComponent<Button>().enabled = false;
                    Singleton<ObstracleController>.Instance.stopObstracle();
                    Singleton<PlayerController>.Instance.PlayerAnim.enabled = false;
                    gameOverCount++;
                    // The first two holds go straight to GameOverPopUp. From the third hold on, a
                    // ready video resets the count and offers the continue popup. Without a video
                    // the count drops back to 2, so the next hold checks again, and an ad load is
                    // requested.
                    if (gameOverCount >= 3)
                    {
                        if(GoogleMobileAd.IsRewardedVideoReady)
                        {
                            gameOverCount = 0;
                            StartCoroutine("GameOverConformationPopUp");
                            
                        }
                        else
                        {
                            
                            gameOverCount--;
                            StartCoroutine("GameOverPopUp");
                            AdManager.instance.LoadVideoAd();
                        }
                       
                    }
                    else
                    {
                        StartCoroutine("GameOverPopUp");
                    }
                  
                    break;

                case GameState.gameOver:
                    StopAllCoroutines();
                    if(OnGameOver!= null)
                    {
                        // This class's own handler shows the GameOver screen.
                        OnGameOver();
                    }
                    break;

                default:

                    break;
            }
        }

        get { return _currState; }
    }


    void OnEnable()
    {
        OnGameOver += gameOver;
    }

    void OnDisable()
    {
        OnGameOver -= gameOver;
    }

    void Start()
    {
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;
    }
   
    void gameOver()
    {
        Singleton<ViewController>.Instance.Show(ScreenEnum.GameOver);
        StopAllCoroutines();
    }

    public void ActiveTapToStartCorutine()
    {
        StartCoroutine("TapStart");
    }

    /// <summary>
    /// After 0.5 seconds it dims the power button, shows the tap prompt and parks Character at the
    /// origin. It then polls once per frame while the state stays taptoPlay.
    /// </summary>
    IEnumerator TapStart()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color = new Color(Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color.r, Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color.g, Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.color.b, 0.5f);
        Singleton<UIDisplayScoreManager>.Instance.PowerButtonImg.gameObject.GetComponent<Button>().enabled = false;        
        TapToStartImg.SetActive(true);

        if(Character.activeInHierarchy)
        {
            Singleton<PlayerController>.Instance.stopCharacterMovement();
        }

        Character.transform.position = Vector2.zero;
        while (gameState == GameState.taptoPlay)
        {

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                // Must come before ob_Genrate: its coroutines run to their first check at once and
                // exit unless the state is already inPlay.
                gameState = GameState.inPlay;
                Singleton<UIDisplayScoreManager>.Instance.PauseBtn.color = new Color(1, 1, 1, 1);
                Singleton<UIDisplayScoreManager>.Instance.PauseBtn.gameObject.GetComponent<Button>().enabled = true;
                Singleton<UIDisplayScoreManager>.Instance.displayInPlayPower();
                // The obstacle pool is rebuilt at each run start; DestroyAllObject empties it.
                Singleton<ObstracleController>.Instance.AddObstracles();
                TapToStartImg.SetActive(false);
                Character.GetComponent<Rigidbody2D>().isKinematic = false;
                Singleton<ObstracleController>.Instance.ob_Genrate();
                Character.GetComponent<Animator>().enabled = true;
            }
            yield return null;
        }
        StopCoroutine("TapStart");
    }

    public void GameRestart()
    {
        DestroyAllObject();
    }

    public void HomeScreen()
    {
        Singleton<SoundManager>.Instance.CheackSoundAndButtonDisplay();
        DestroyAllObject();
    }

    public void GenrateGameplayEnvironment()
    {

    }

    void WaitForPlaying()
    {
        // Set before ob_Genrate for the same reason as in TapStart. The collider a hit disabled is
        // turned back on.
        gameState = GameState.inPlay;
        Singleton<PlayerController>.Instance.gameObject.SetActive(true);
        Character.GetComponent<Rigidbody2D>().isKinematic = false;
        Character.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Singleton<ObstracleController>.Instance.ob_Genrate();
        Character.GetComponent<CircleCollider2D>().enabled = true;
    }

    IEnumerator GameOverConformationPopUp()
    {
        yield return new WaitForSeconds(1.5f);
        // Shows the continue popup but leaves the state unchanged.
        screenGameplay.GameOverPopup.Show();
    }

    public IEnumerator GameOverPopUp()
    {
        yield return new WaitForSeconds(1.5f);
        // Started by name, so StopAllCoroutines in a later state can cancel this transition.
        gameState = GameState.gameOver;
    }

    public void DestroyAllObject()
    {
        Singleton<ObstracleController>.Instance.ObastracleDestroy();
        Singleton<CoinGenereter>.Instance.CoinsDestroy();
        Destroy(Character);
    }

    /// <summary>
    /// Runs from Ob_Genrate every four spawns. While AnimationRate is below 5 it grows by one step,
    /// and obstacle speed follows as rate × 5.3. The interval shrinks by three steps while above 2,
    /// then by two steps while the rate exceeds 2.5 and the interval is at least 1.2. While the
    /// rate is within 1–2, screenWaitTime drops 0.5. For example, rate 1.0 and interval 8 become
    /// rate 1.1, speed 5.83, interval 7.7.
    /// </summary>
    public void IncreasSpeed()
    {
        if(Singleton<BackgroundController>.Instance.AnimationRate<5)
        {
            Singleton<BackgroundController>.Instance.AnimationRate += speedframeRate;
            Singleton<ObstracleController>.Instance.obs_MoveSpeed = Singleton<BackgroundController>.Instance.AnimationRate * 5.3f;
        }       
        
        if(Singleton<ObstracleController>.Instance.obs_genrateTime>2f)
        {
            Singleton<ObstracleController>.Instance.obs_genrateTime -= speedframeRate * 3;
        }
        else if (Singleton<BackgroundController>.Instance.AnimationRate>2.5f && Singleton<ObstracleController>.Instance.obs_genrateTime>=1.2f)
        {
            Singleton<ObstracleController>.Instance.obs_genrateTime -= speedframeRate * 2;
        }
        if (Singleton<BackgroundController>.Instance.AnimationRate >= 1 && Singleton<BackgroundController>.Instance.AnimationRate<= 2)
        {
            Singleton<VisualEffects>.Instance.screenWaitTime -= 0.5f;
        }
    }

}
