/*
 * Drives the player: a tap during inPlay gives a jump, and a timer scaled by background speed adds
 * score. With power off, a Finish, Pillar, ObstracleBox or Thunder contact stops movement and sets
 * inGameOverHold, each with its own sound and visual. Coin tags are collected whether power is on
 * or off. Delayed Invoke calls restore the sprites of _tempObstracle, the last obstacle hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : Singleton<PlayerController>
{
    /// <summary>
    /// Force applied after velocity is zeroed, so every jump is the same height regardless of fall
    /// speed.
    /// </summary>
    public int jump = 280;
    Rigidbody2D Player_rigidbody;
    /// <summary>
    /// GameManager copies this onto Character when entering inPlay.
    /// </summary>
    public float gravityScale = 1.5f;

    GameManager gameManager;
    public GameObject thunderEffect;
    Shake shake;
    [HideInInspector]
    public Animator PlayerAnim;

    public GameObject[] CollectedCoin;
    //Hold Cloned Coin
    GameObject _collectedCoin;

    SoundManager soundManager;

    [HideInInspector]
    public bool powerOn;

    /// <summary>
    /// Drained by deltaTime × AnimationRate; reaching 0 adds one score and resets it to 5. At rate
    /// 1 that is a point every 5 seconds, at 2.5 every 2.
    /// </summary>
    float MitterTimeDuration = 5;

    private void OnEnable()
    {
        GameManager.OnGameOver += gameOver;
    }

    private void OnDisable()
    {
        GameManager.OnGameOver -= gameOver;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        gameManager = Singleton<GameManager>.Instance;
        soundManager = Singleton<SoundManager>.Instance;
        Player_rigidbody = GetComponent<Rigidbody2D>();
        shake = GetComponent<Shake>();
        PlayerAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) && Singleton<GameManager>.Instance.gameState == GameState.inPlay)
        {
            soundManager.PlayJumpSound();
            // Zeroing first stops a falling body from cancelling the jump.
            Player_rigidbody.velocity = Vector2.zero;
            Player_rigidbody.AddForce(Vector2.up * jump);
        }

        if (powerOn)
        {
            // While powered, y is clamped to −4..4. At ±3.8 or beyond, PowerShake starts again on
            // every frame spent there.
            gameObject.transform.position = new Vector2(gameObject.transform.position.x, Mathf.Clamp(gameObject.transform.position.y, -4f, 4f));

            if (gameObject.transform.position.y <= -3.8f || gameObject.transform.position.y >= 3.8f)
            {
                StartCoroutine("PowerShake");
            }
        }
      
        if(MitterTimeDuration>0 && Singleton<GameManager>.Instance.gameState == GameState.inPlay)
        {
            MitterTimeDuration -= Time.deltaTime * Singleton<BackgroundController>.Instance.AnimationRate;
            
        }
        else if (Singleton<GameManager>.Instance.gameState == GameState.inPlay)
        {
            Singleton<ScoreManager>.Instance.AddScore();
            MitterTimeDuration = 5;
        }
    }


    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!powerOn)
        {
            // Any non-coin trigger swaps in the sad sprite, even a tag with no branch below.
            if (!col.gameObject.tag.EndsWith("_Coin"))
            {
                GetComponent<SpriteRenderer>().sprite = Singleton<ObstracleController>.Instance.PlayerSadImg;
            }
            if (col.gameObject.CompareTag("Finish"))
            {
                stopCharacterMovement();
                Singleton<GameManager>.Instance.gameState = GameState.inGameOverHold;
                soundManager.PlayGameOverSound();
            }

            if (col.gameObject.CompareTag("Pillar"))
            {
                soundManager.PlayPillarLightSound();
                gameManager.gameState = GameState.inGameOverHold;
                // The pillar animation plays until PillarLightOff, 1.7 seconds later, sets the
                // static Pillar sprite.
                col.GetComponent<Animator>().enabled = true;
                stopCharacterMovement();
                _tempObstracle = col.gameObject;
                Invoke("PillarLightOff", 1.7f);

                // Disabled so no further trigger fires; WaitForPlaying re-enables it.
                GetComponent<CircleCollider2D>().enabled = false ;
            }
            else if (col.gameObject.CompareTag("ObstracleBox"))
            {
                soundManager.PlayBoomSound();
                gameManager.gameState = GameState.inGameOverHold;
                GetComponent<CircleCollider2D>().enabled = false;
                PlayerAnim.enabled = true;
                PlayerAnim.SetBool("Blast", true);
                // Assumes the box collider has a parent: every sibling under it gets its animator
                // enabled for the blast.
                GameObject[] boxChild = new GameObject[col.gameObject.transform.parent.transform.childCount];

                for (int i = 0; i < boxChild.Length; i++)
                {
                    boxChild[i] = col.gameObject.transform.parent.GetChild(i).gameObject;
                    boxChild[i].GetComponent<Animator>().enabled = true;
                }
                Player_rigidbody.isKinematic = true;
                Player_rigidbody.velocity = Vector2.zero;
                _tempObstracle = col.gameObject.transform.parent.gameObject;
                Invoke("changetBoxSprite", 1f);
                // The player sprite is hidden until changetBoxSprite restores it one second later.
                gameObject.GetComponent<SpriteRenderer>().sprite = null;
            }
            else if (col.gameObject.CompareTag("Thunder"))
            {
                soundManager.PlayElectriceSound();
                GetComponent<CircleCollider2D>().enabled = false;
                gameManager.gameState = GameState.inGameOverHold;
                Player_rigidbody.isKinematic = true;
                Player_rigidbody.velocity = Vector2.zero;
                _tempObstracle = col.gameObject;
                // The thunder effect is moved to the player and shown; disableObstracle hides it
                // again.
                shake.enabled = true;

                thunderEffect.gameObject.transform.position = transform.position;
                thunderEffect.SetActive(true);
            }

        }

        // Pickup effects CollectedCoin[0..3] match the Circule, Hexagone, Rectangle and Triangle
        // tags, so the array needs four entries.
        if (col.gameObject.CompareTag("Circule_Coin"))
        {
            _collectedCoin = Instantiate(CollectedCoin[0], col.transform.position, Quaternion.identity);
            _collectedCoin.transform.SetParent(gameManager.runtimeEnvironment.transform);
            col.gameObject.SetActive(false);
            Singleton<ScoreManager>.Instance.AddCoin();
        }

        if (col.gameObject.CompareTag("Hexagone_Coin"))
        {
            _collectedCoin = Instantiate(CollectedCoin[1], col.transform.position, Quaternion.identity);
            _collectedCoin.transform.SetParent(gameManager.runtimeEnvironment.transform);
            col.gameObject.SetActive(false);
            Singleton<ScoreManager>.Instance.AddCoin();
        }

        if (col.gameObject.CompareTag("Rectangle_Coin"))
        {
            _collectedCoin = Instantiate(CollectedCoin[2], col.transform.position, Quaternion.identity);
            _collectedCoin.transform.SetParent(gameManager.runtimeEnvironment.transform);
            col.gameObject.SetActive(false);
            Singleton<ScoreManager>.Instance.AddCoin();
        }

        if (col.gameObject.CompareTag("Triangle_Coin"))
        {
            _collectedCoin = Instantiate(CollectedCoin[3], col.transform.position, Quaternion.identity);
            _collectedCoin.transform.SetParent(gameManager.runtimeEnvironment.transform);
            col.gameObject.SetActive(false);
            Singleton<ScoreManager>.Instance.AddCoin();
        }

    }

    /// <summary>
    /// Holds the pillar or thunder object, or a box's parent group.
    /// </summary>
    GameObject _tempObstracle;
    void PillarLightOff()
    {
        _tempObstracle.GetComponent<Animator>().enabled = false;
        _tempObstracle.GetComponent<SpriteRenderer>().sprite = Singleton<ObstracleController>.Instance.Pillar;
    }

    /// <summary>
    /// Each TNT-1 or TNT-2 child gets its static sprite. Every child's animator is turned off and
    /// the child is reactivated. Then the player sprite returns at scale 0.8, the box group is
    /// hidden and Blast is cleared.
    /// </summary>
    void changetBoxSprite()
    {
        
        for(int i=0;i<_tempObstracle.transform.childCount;i++)
        {
            if (_tempObstracle.transform.GetChild(i).gameObject.name == "TNT-1")
            {
                _tempObstracle.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = Singleton<ObstracleController>.Instance.TNT1;
            }
            else if (_tempObstracle.transform.GetChild(i).gameObject.name == "TNT-2")
            {
                _tempObstracle.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = Singleton<ObstracleController>.Instance.TNT2;
            }

            _tempObstracle.transform.GetChild(i).GetComponent<Animator>().enabled = false;
            _tempObstracle.transform.GetChild(i).gameObject.SetActive(true);
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = Singleton<ObstracleController>.Instance.playerImg;
        gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        _tempObstracle.SetActive(false);
        PlayerAnim.SetBool("Blast", false);
    }

    void gameOver()
    {

    }

    public void disableObstracle()
    {
        // Skipped until an obstacle has been hit.
        if(_tempObstracle!=null)
        {
            _tempObstracle.SetActive(false);
            thunderEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Freezes the body, stops obstacle coroutines and glitch effects. GameManager also uses this
    /// for inPause and gameFreeze.
    /// </summary>
    public void stopCharacterMovement()
    {
        Player_rigidbody.isKinematic = true;
        Player_rigidbody.velocity = Vector2.zero;
        Singleton<ObstracleController>.Instance.stopObstracle();
        Singleton<VisualEffects>.Instance.StopGlitchyEffects();
    }


    IEnumerator PowerShake()
    {
        // Shakes for 0.2 seconds.
        shake.enabled = true;
        yield return new WaitForSeconds(0.2f);
        shake.enabled = false;
        StopCoroutine("PowerShake");
    }

}
