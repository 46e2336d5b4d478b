/*
 * Fades a UI's content out by lowering the alpha of its content CanvasGroup from 1 to 0, while its
 * UIHideAnimation base disables the canvas when the animation ends.
 */
using UnityEngine;
using Games.UI;

[CreateAssetMenuAttribute(menuName = "Animation/FadeOut")]
public class FadeOut : UIHideAnimation
{
    CanvasGroup canvasGroup;
    
    public override void Animate(BaseUI baseUI)
    {
        base.Animate(baseUI);
    }
    
    public override void OnAnimationRunning(BaseUI baseUI,float perc)
    {
        // Inverted lerp: perc 0.25 gives alpha 0.75, and perc 1 gives 0.
        canvasGroup.alpha = Mathf.Lerp(1f, 0f, perc);
    }

    public override void OnAnimationStart(BaseUI baseUI)
    {
        base.OnAnimationStart(baseUI);
        canvasGroup = baseUI.content.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1;
    }

    public override void OnAnimationEnd(BaseUI baseUI)
    {
        base.OnAnimationEnd(baseUI);
        canvasGroup.alpha = 0;
    }
}
