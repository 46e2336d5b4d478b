using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the menu logo through the Shake on its object for shakeTime seconds.
/// </summary>
public class LogoShakeEffect : MonoBehaviour
{
    public float shakeTime = 1;

    public void ActiveEffect()
    {
        StartCoroutine("ShakeLogo");
    }

    IEnumerator ShakeLogo()
    {
        Shake shake = GetComponent<Shake>();
        shake.enabled = true;
        yield return new WaitForSeconds(shakeTime);
        shake.enabled = false;
    }
}
