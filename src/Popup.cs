/*
 * Base popup whose title-and-description Show ignores both strings and shows as a plain BaseUI;
 * Close is an empty hook.
 */
using UnityEngine;
using Games.UI;

public class Popup : BaseUI
{
    public virtual void Show(string title, string description)
    {
        base.Show();
    }

    public override void Redraw()
    {
        base.Redraw();
    }

    public virtual void Close()
    {
    }
}
