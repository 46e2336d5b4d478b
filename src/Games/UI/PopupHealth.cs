/*
 * Popup that plays a sound when shown and exposes parameterless handlers for cancel and for
 * end-of-animation events, which reset the shop view, disable obstacles or show a video ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Games.UI;

namespace Games.UI
{
    public class PopupHealth : Popup
    {
        public ScreenMainMenu mainMenu;
        public override void Show()
        {
            Singleton<SoundManager>.Instance.PlayPopUpSound();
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
        
        public void OnCancelCliked()
        {
            Hide();
            // Restarts the main menu's glitch coroutine, which the menu stops before opening
            // popups.
            mainMenu.StartAnalogEffect();

        }

        public void ShowEndedShop()
        {
            Singleton<UIDisplayScoreManager>.Instance.ShopCharacterViewPort.localPosition = new Vector2(2800, -36);
        }

        public void HideEnded()
        {
        }

        public void ConformShowEnded()
        {
            Singleton<PlayerController>.Instance.disableObstracle();
        }

        public void GameOverConformationPopUpHideEnded()
        {
            // The ad is gated on the flag that the gameplay screen sets when the player accepts
            // watching an ad.
            if (AdManager.instance.canShowAd)
            {
                AdManager.instance.ShowVideoAd();
            }
        }
    }
}
