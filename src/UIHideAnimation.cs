/*
 * Hide animation whose end disables the UI's canvas before firing OnHideEnded.
 */
using Games.UI;
using System;
[Serializable]
public class UIHideAnimation : UIAnimationBase
{
    public override void OnAnimationEnd(BaseUI baseUI)
    {
        base.OnAnimationEnd(baseUI);
        baseUI.Disable();
        baseUI.OnHideEnded.Invoke();
    }
}
