/*
 * Holds a UI's named show and hide animations, picks the first of each as the default on Init, and
 * starts the selected one for its BaseUI. Before a new animation starts, EndAnimation decides
 * whether a running one must be ended first or whether the request is a repeat to be ignored. Init
 * must run before ShowAnimation or HideAnimation, since they pass the stored BaseUI.
 */
using Games.UI;
using System;

using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UIAnimationController
{
    [Serializable]
    public struct ShowAnimationStruct
    {
        public ShowAnimationName animationName;
        public UIShowAnimation animation;
    }

    [Serializable]
    public struct HideAnimationStruct
    {
        public HideAnimationName animationName;
        public UIHideAnimation animation;
    }

    public List<ShowAnimationStruct> showAnimations = new List<ShowAnimationStruct> { };
    public List<HideAnimationStruct> hideAnimations = new List<HideAnimationStruct> { };

    private BaseUI baseUI;
    [HideInInspector]
    public UIAnimationBase currentlyRunningAnimation;
    [HideInInspector]
    public UIShowAnimation currentUIShowAnimation;

    [HideInInspector]
    public UIHideAnimation currentUIHideAnimation;

    public void Init(BaseUI baseUI)
    {
        this.baseUI = baseUI;
        // Empty lists leave the current animation unset, and BaseUI then toggles its canvas
        // directly.
        if (showAnimations.Count > 0)
            currentUIShowAnimation = showAnimations[0].animation;

        if (hideAnimations.Count > 0)
            currentUIHideAnimation = hideAnimations[0].animation;
    }

    public void ShowAnimation()
    {
        // A true result means this same animation is already running, so the call is dropped
        // rather than restarted.
        if (EndAnimation(currentUIShowAnimation)) return;
        currentlyRunningAnimation = currentUIShowAnimation;
        currentlyRunningAnimation.Animate(baseUI);
    }

    public void HideAnimation()
    {
        if (EndAnimation(currentUIHideAnimation)) return;
        currentlyRunningAnimation = currentUIHideAnimation;
        currentlyRunningAnimation.Animate(baseUI);
    }


    public bool EndAnimation(UIAnimationBase animationBase)
    {
        // Another animation is active: if still running it is ended through OnAnimationEnd, so
        // switching from hide to show first disables the canvas and fires OnHideEnded, then the
        // show starts.
        if (currentlyRunningAnimation && currentlyRunningAnimation != animationBase)
        {
            if (currentlyRunningAnimation.isAnimationRunning)
            {
                currentlyRunningAnimation.OnAnimationEnd(baseUI);
                return false;
            }
            else
            {
                return false;
            }

        }
        else if (currentlyRunningAnimation)
        {
            if (currentlyRunningAnimation.isAnimationRunning)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void ChangeShowAnimation(ShowAnimationName animationName)
    {
        // FindIndex returns the first match, so with duplicate names the earliest entry wins; a
        // missing name keeps the current animation and only logs.
        var index = showAnimations.FindIndex(animationStruct => { return animationStruct.animationName.Equals(animationName); });
        if (index != -1)
        {
            currentUIShowAnimation = showAnimations[index].animation;
        }
        else
        {
            Debug.Log("We have not found your choosen animation");
        }
    }

    public void ChangeHideAnimation(HideAnimationName animationName)
    {
        var index = hideAnimations.FindIndex(animationStruct => { return animationStruct.animationName.Equals(animationName); });
        if (index != -1)
        {
            currentUIHideAnimation = hideAnimations[index].animation;
        }
        else
        {
            Debug.Log("We have not found your choosen animation");
        }
    }
}
