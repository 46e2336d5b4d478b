/*
 * A popup whose Show, Hide and Redraw pass straight to Popup; its cancel handler only hides it,
 * through whatever hide animation is selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Games.UI;

namespace Games.UI
{
    public class PopUpShow : Popup
    {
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
        
        public void OnCancelCliked()
        {
            Hide();
        }
    }
}
