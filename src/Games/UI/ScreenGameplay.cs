/*
 * In-game screen that refreshes the coin display on show and runs the pause popup and the watch-ad
 * popup; each pause-menu button checks the game state first, so it acts only in the state it
 * expects and repeated clicks are ignored.
 */
using UnityEngine;

namespace Games.UI {
	public class ScreenGameplay : Screen {
        public PopupHealth PausePopup;
        public PopupHealth GameOverPopup;

		public override void Show()
		{
			base.Show();
            UIDisplayScoreManager.Instance.displayInPlayScore_Coin();
		}

		public override void Hide()
		{
			base.Hide();
		}

		public override void Redraw()
		{
            base.Redraw();
        }


        public void ShowEnded()
        {
            GameManager.Instance.Character.SetActive(true);
        }

        public void HideEnded()
        {
        }



        public void OnGameover()
        {
            ViewController.Instance.Show(ScreenEnum.GameOver);
        }

        public void OnPauseClicked()
		{
            if (GameManager.Instance.gameState == GameState.inPlay)
            {
                ButtonPressSound();
                // Setting inPause here is what lets the resume, restart and home buttons act.
                GameManager.Instance.gameState = GameState.inPause;
                PausePopup.Show();
            }
        }

		public void OnResumeClicked()
		{
			if (GameManager.Instance.gameState == GameState.inPause)
			{
				ButtonPressSound();
				GameManager.Instance.gameState = GameState.waitForPlay;
			    PausePopup.Hide();
            }
		}
		
		public void OnRestartClicked()
		{
			if (GameManager.Instance.gameState == GameState.inPause)
			{
				ButtonPressSound();
                GameManager.Instance.GameRestart();
                GameManager.Instance.gameState = GameState.taptoPlay;
                PausePopup.Hide();
                GameManager.Instance.Character.SetActive(true);
            }
		}
		
		public void OnHomeClicked()
		{
			if (GameManager.Instance.gameState == GameState.inPause)
			{
				ButtonPressSound();
                GameManager.Instance.HomeScreen();
                GameManager.Instance.gameState = GameState.inMenu;
                ViewController.Instance.Show(ScreenEnum.MainMenu);
                PausePopup.Hide();
            }
		}

        public void OnViewAddYesClicked()
        {
            // Accepting the ad resets the player's blast animation, stops obstacles, hides the
            // popup, flags that an ad may be shown and moves the character back to the world
            // origin.
            PlayerController.Instance.PlayerAnim.SetBool("Blast", false);
            PlayerController.Instance.PlayerAnim.enabled = true;
            ObstracleController.Instance.stopObstracle();
            ButtonPressSound();
            GameOverPopup.Hide();
            // PopupHealth.GameOverConformationPopUpHideEnded shows a video ad only when this flag
            // is set.
            AdManager.instance.canShowAd = true;
            GameManager.Instance.Character.transform.position = Vector2.zero;
        }

        public void OnViewAddNoClicked()
        {
            ButtonPressSound();
            // Started by name on GameManager, so it must exist there as a coroutine method named
            // GameOverPopUp; it runs on that object, not on this screen.
            GameManager.Instance.StartCoroutine("GameOverPopUp");
            GameOverPopup.Hide();

        }

        void ButtonPressSound()
        {
            Singleton<SoundManager>.Instance.PlayButtonSound();
        }

    }
}
