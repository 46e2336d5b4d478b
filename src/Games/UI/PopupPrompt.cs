/*
 * Popup that writes a title and description into its Text fields before showing, and hides itself
 * through ViewController when confirmed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Games.UI
{
    public class PopupPrompt : Popup
    {
        public Text title;
        public Text description;

        public override void Show(string title, string description)
        {
            // The parameters shadow the fields, so this. selects the Text components.
            this.title.text = title;
            this.description.text = description;
            base.Show(title, description);
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Redraw()
        {
            base.Redraw();
        }

        public void OnOkay()
        {
            Singleton<ViewController>.Instance.HidePopup();
        }
    }
}
