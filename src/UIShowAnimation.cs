/*
 * Show animation whose end fires the UI's OnShowEnded event after the base end handling.
 */
using Games.UI;
using System;
using UnityEngine.Events;
[Serializable]
public class UIShowAnimation : UIAnimationBase
{
    public override void OnAnimationEnd(BaseUI baseUI)
    {
        base.OnAnimationEnd(baseUI);
        baseUI.OnShowEnded.Invoke();

    }
}
