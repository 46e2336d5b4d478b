using UnityEngine;

/// <summary>
/// Base of the scene's managers and of the player. Instance is the newest instance that has
/// woken, so the player copied from its prefab on every taptoPlay takes over from the last one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
