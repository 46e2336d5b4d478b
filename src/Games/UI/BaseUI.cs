/*
 * Base for screens and popups: on Awake it finds its content child and Canvas and hands itself to
 * its animation controller, then shows or hides either through the selected animation or by
 * toggling the canvas directly.
 */
using Games.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Games.UI
{
    public class BaseUI : MonoBehaviour
    {
        [HideInInspector]
        public GameObject content;
        protected Canvas canvas;
        public UIAnimationController animationController;
        [SerializeField]
        public UnityEvent OnShowEnded;
        [SerializeField]
        public UnityEvent OnHideEnded;
        public virtual void Awake()
        {
            // Requires at least one child; the first child is the content object that the fade
            // animations read a CanvasGroup from.
            content = transform.GetChild(0).gameObject;
            canvas = GetComponent<Canvas>();
            animationController.Init(this);
        }

        public void Disable()
        {
            canvas.enabled = false;
        }

        public virtual void Show()
        {
            if (animationController.currentUIShowAnimation)
            {
                animationController.ShowAnimation();
            }
            else
            {
                canvas.enabled = true;
            }
        }

        public virtual void Hide()
        {
            if (animationController.currentUIHideAnimation)
            {
                animationController.HideAnimation();
            }
            else
            {
                canvas.enabled = false;
            }
        }

        public virtual void Redraw() { }
    }
}
