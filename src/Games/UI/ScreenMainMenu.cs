/*
 * Main menu screen: on show it loads saved scores and displays them, and once its show animation
 * ends it starts the logo effect, the button animator and a coroutine that toggles an analog
 * glitch effect while the game is in the menu state. Buttons for play, shop, leaderboard and help
 * stop that coroutine before leaving or opening a popup. The glitch coroutine is started and
 * stopped by its name string, which Unity requires for StopCoroutine with a string to find it.
 */
using System.Collections;
using UnityEngine;
using Kino;
using UnityEngine.UI;

namespace Games.UI {
    public class ScreenMainMenu : Screen
    {
        public Popup ShopPopup;
        public Popup LeaderBord;
        public Popup HelpPopUp;
        public RuntimeData runtimeData;
        public Text currentHightScore;
        public LogoShakeEffect logo;
        public Animator helpHandAnim;
        public GameObject handImg;
        public AnalogGlitch analogGlitch;

        public Transform HelpViewPort;
        public Transform ShopCharacterViewPort;
        public Transform ShopPowerViewPort;
        public Transform ShopCoinViewPort;

        [SerializeField] Animator buttonsanim;

        public override void Show()
        {
            base.Show();

            // Data is loaded before the display call so the menu shows the stored scores.
            ScoreManager.Instance.LoadData();
            
            UIDisplayScoreManager.Instance.displayMenuScore();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Redraw()
        {
            base.Redraw();
        }
        private void Start()
        {
            // PlayAnalogGlitchy loops only while the state is inMenu, so this must be set before
            // the glitch starts.
            GameManager.Instance.gameState = GameState.inMenu;
        }

        public void showEnded()
        {

            StartAnalogEffect();
            logo.ActiveEffect();
            buttonsanim.enabled = true;
            

        }

        public void HideEnded()
        {
            buttonsanim.enabled = false;

        }
        
        public void OnGameplay()
        {
            Singleton<SoundManager>.Instance.PlayButtonSound();
            
            analogGlitch.enabled = false;
           

            StopCoroutine("PlayAnalogGlitchy");
            // Leaving inMenu would also end the glitch loop at its next check; the explicit stop
            // above ends it at once.
            GameManager.Instance.gameState = GameState.taptoPlay;
            ViewController.Instance.Show(ScreenEnum.GamePlay);
        }

        public void OnShowShopPopup()
        {
            ShopPowerViewPort.localPosition = new Vector2(905, -36);

            ShopCoinViewPort.localPosition = new Vector2(752, 0);
            UIDisplayScoreManager.Instance.displayShop_Coin_Power();
            Singleton<SoundManager>.Instance.PlayButtonSound();
            StoptAnalogEffect();
            ShopPopup.Show();
            
        }

        public void OnShowLeaderBordPopup()
        {
            LeaderBoardManager.instance.ShowLeaderBoard();
            Singleton<SoundManager>.Instance.PlayButtonSound();
            StoptAnalogEffect();
        }

        public void OnShowHelpPopup()
        {
            Singleton<SoundManager>.Instance.PlayButtonSound();
            StoptAnalogEffect();
            HelpPopUp.Show();
            handImg.SetActive(true);
            helpHandAnim.enabled = true;

            HelpViewPort.localPosition = new Vector2(5760, 0);
            // Started by name so the coroutine can stop itself by the same name.
            StartCoroutine("StopHandMovement");
        }

        IEnumerator StopHandMovement()
        {
            while (true)
            {
                // Polls once per frame until the left mouse button goes down, then hides the hand
                // hint.
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    handImg.SetActive(false);
                    helpHandAnim.enabled = false;
                    StopCoroutine("StopHandMovement");
                }

                yield return null;
            }
        }

        public void StartAnalogEffect()
        {
            StartCoroutine("PlayAnalogGlitchy");
        }
        public void StoptAnalogEffect()
        {
            analogGlitch.enabled = false;
            StopCoroutine("PlayAnalogGlitchy");
        }

        IEnumerator PlayAnalogGlitchy()
        {
            // The state is checked only between full cycles, so after it changes the effect can
            // run up to 8 more seconds, 4 off then 4 on, ending with the glitch disabled.
            while (GameManager.Instance.gameState == GameState.inMenu)
            {
                yield return new WaitForSeconds(4);
                analogGlitch.enabled = true;
                yield return new WaitForSeconds(4);
                analogGlitch.enabled = false;
            }
            
            StopCoroutine("PlayAnalogGlitchy");
        }

    }
}
