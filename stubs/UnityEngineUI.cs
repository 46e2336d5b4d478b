// Stand-in for the parts of Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and scene
// management (UnityEngine.SceneManagement) that the game's scripts name. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace but call none of its members; a namespace needs a type.
    public static class SceneManager
    {
    }
}
