using System.Collections;
using Games.UI;
using UnityEngine;

public enum ShowAnimationName
{
    FadeIn
}

public enum HideAnimationName
{
    FadeOut
}

/// <summary>
/// Animate runs OnAnimationStart, then OnAnimationRunning with perc from 0 to 1 over duration
/// seconds, then OnAnimationEnd, as a coroutine on the animated UI. A run whose end was called
/// early (UIAnimationController.EndAnimation) or that was started again stops there.
/// </summary>
public class UIAnimationBase : ScriptableObject
{
    public float duration = 0.5f;
    [HideInInspector]
    public bool isAnimationRunning;
    int runCount;

    public virtual void Animate(BaseUI baseUI)
    {
        baseUI.StartCoroutine(Run(baseUI, ++runCount));
    }

    IEnumerator Run(BaseUI baseUI, int run)
    {
        OnAnimationStart(baseUI);
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            OnAnimationRunning(baseUI, time / duration);
            yield return null;
            if (!isAnimationRunning || run != runCount)
            {
                yield break;
            }
        }
        OnAnimationRunning(baseUI, 1);
        OnAnimationEnd(baseUI);
    }

    public virtual void OnAnimationStart(BaseUI baseUI)
    {
        isAnimationRunning = true;
        baseUI.GetComponent<Canvas>().enabled = true;
    }

    public virtual void OnAnimationRunning(BaseUI baseUI, float perc)
    {
    }

    public virtual void OnAnimationEnd(BaseUI baseUI)
    {
        isAnimationRunning = false;
    }
}
