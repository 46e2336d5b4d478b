using System.Collections;
using Kino;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-play glitch: while the state is inPlay it waits screenWaitTime, then glitches for
/// glitchTime.
/// </summary>
public class VisualEffects : Singleton<VisualEffects>
{
    public Image whiteLayer;
    public float screenWaitTime = 8;
    public float glitchTime = 0.3f;
    public AnalogGlitch analogGlitch;

    public void Active()
    {
        StartCoroutine("GlitchyEffects");
    }

    public void StopGlitchyEffects()
    {
        StopCoroutine("GlitchyEffects");
        analogGlitch.enabled = false;
    }

    IEnumerator GlitchyEffects()
    {
        while (GameManager.Instance.gameState == GameState.inPlay)
        {
            yield return new WaitForSeconds(screenWaitTime);
            analogGlitch.enabled = true;
            yield return new WaitForSeconds(glitchTime);
            analogGlitch.enabled = false;
        }
    }
}
