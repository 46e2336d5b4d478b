/*
 * Game-over screen: when its show ends it disables the player, and its restart and home buttons
 * clear the spawned environment, reset the game state and switch to the gameplay or main menu
 * screen.
 */
using UnityEngine;

namespace Games.UI {
	public class ScreenGameOver : Screen {
		public override void Show()
		{
			base.Show();
		}

		public override void Hide()
		{
			base.Hide();
		}

		public override void Redraw()
		{
            base.Redraw();
		}

        public void showEnded()
        {
            PlayerController.Instance.gameObject.SetActive(false);
            // Stops only the coroutines started on this screen's MonoBehaviour.
            StopAllCoroutines();
        }
		
        public void OnRestartClicked()
        {
            ButtonPressSound();
            DestroyObjects();

            GameManager.Instance.GameRestart();
            GameManager.Instance.gameState = GameState.taptoPlay;
            GameManager.Instance.Character.SetActive(true);
            // The character is reactivated before the gameplay screen shows, undoing the player
            // deactivation done in showEnded.
            ViewController.Instance.Show(ScreenEnum.GamePlay);
        }

        public void OnHomeClicked()
        {
            ButtonPressSound();
            DestroyObjects();
            GameManager.Instance.HomeScreen();
            GameManager.Instance.gameState = GameState.inMenu;
            ViewController.Instance.Show(ScreenEnum.MainMenu);
        }

        void ButtonPressSound()
        {
            Singleton<SoundManager>.Instance.PlayButtonSound();
        }
		
		void DestroyObjects()
		{
            GameObject runtimeEnvironment = GameManager.Instance.runtimeEnvironment;
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every child is visited.
            for (int i = 0; i < runtimeEnvironment.transform.childCount; i++)
            {
                Destroy(runtimeEnvironment.transform.GetChild(i).gameObject);
            }

        }
	}
}
