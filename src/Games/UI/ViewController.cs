using UnityEngine;

namespace Games.UI
{
    public enum ScreenEnum
    {
        MainMenu,
        GamePlay,
        GameOver
    }

    /// <summary>
    /// Shows one screen at a time; screens are listed in ScreenEnum's order. At launch the state
    /// passes gameStart and the main menu shows.
    /// </summary>
    public class ViewController : Singleton<ViewController>
    {
        public Screen[] screens;
        public Popup popup;
        Screen currentScreen;

        void Start()
        {
            GameManager.Instance.gameState = GameState.gameStart;
            Show(ScreenEnum.MainMenu);
        }

        public void Show(ScreenEnum screen)
        {
            if (currentScreen != null)
            {
                currentScreen.Hide();
            }
            currentScreen = screens[(int)screen];
            currentScreen.Show();
        }

        public void HidePopup()
        {
            popup.Hide();
        }
    }
}
