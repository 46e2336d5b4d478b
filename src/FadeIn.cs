/*
 * Fades a UI's content in by raising the alpha of its content CanvasGroup from 0 to 1 over the
 * animation.
 */
using UnityEngine;
using Games.UI;

[CreateAssetMenu(menuName = "Animation/FadeIn")]
public class FadeIn : UIShowAnimation
{
    CanvasGroup canvasGroup;

    public override void Animate(BaseUI baseUI)
    {
        base.Animate(baseUI);
    }
    
    public override void OnAnimationRunning(BaseUI baseUI,float perc)
    {
        // Relies on canvasGroup cached in OnAnimationStart; Mathf.Lerp clamps perc, so 0.25 gives
        // alpha 0.25 and values past 1 stay at 1.
        canvasGroup.alpha = Mathf.Lerp(0f, 1f, perc);
    }

    public override void OnAnimationStart(BaseUI baseUI)
    {
        base.OnAnimationStart(baseUI);
        canvasGroup = baseUI.content.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
    }

    public override void OnAnimationEnd(BaseUI baseUI)
    {
        base.OnAnimationEnd(baseUI);
        canvasGroup.alpha = 1;
    }
}
