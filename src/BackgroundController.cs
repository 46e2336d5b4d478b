using UnityEngine;

/// <summary>
/// The game's speed factor: GameManager.IncreasSpeed raises it, and obstacle speed and scoring
/// follow it.
/// </summary>
public class BackgroundController : Singleton<BackgroundController>
{
    public float AnimationRate = 1;
}
